/*
 * Holds the current UI language and looks up localized strings by key in a configuration list.
 * Awake picks Chinese or English from the system language, then lets a value saved under
 * LanguageSet override it. SetLanguage changes and saves that value, and GetLanguageText reads
 * whichever column matches it.
 */
using System;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using System.Runtime.InteropServices;
/// <summary>
/// 语言管理器
/// </summary>
public class LanguageManager : MonoBehaviour
{
    /// <summary>
    /// 实例化
    /// </summary>
    public static LanguageManager instance;

    /// <summary>
    /// 语言类型
    /// </summary>
    [CNName("语言类型")]
    public LanguageType languageType;

    [DllImport("__Internal")]
    private static extern string CurIOSLang();

    #region 实例方法

    void Awake()
    {
        // Only the first instance to wake is stored in instance.
        if (instance == null)
        {
            instance = this;
        }

        //语言自适应
        if (Application.systemLanguage == SystemLanguage.Chinese)
        {
            languageType = LanguageType.中文;
        }
        else
        {
            languageType = LanguageType.英文;
        }

        //语言记忆系统
        if (PlayerPrefs.HasKey("LanguageSet"))
        {
            // The saved int is cast back to the enum, so it relies on the numeric values the enum
            // had when SetLanguage stored it.
            languageType = (LanguageType)PlayerPrefs.GetInt("LanguageSet");
        }
    }

    /// <summary>
    /// 设置新的语言
    /// </summary>
    /// <param name="type"></param>
    public void SetLanguage(LanguageType type)
    {
        languageType = type;
        PlayerPrefs.SetInt("LanguageSet", (int)type);
    }

    /// <summary>
    /// 获取语言文本
    /// </summary>
    /// <param name="key"></param>
    /// <returns></returns>
    public string GetLanguageText(string key)
    {
        //保存查找到的文本
        string langtext = string.Empty;

        //在语言配置信息中遍历出所有数据
        for (int i = 0; i < ConfigData.Instance().LanguageConfigdata.Count; i++)
        {
            //判断当前指向项的key是否是要查找的key
            if (ConfigData.Instance().LanguageConfigdata[i].Key.Equals(new ObscuredString(key)))
            {
                //语言类型
                switch (languageType)
                {
                    //中文
                    case LanguageType.中文:
                        langtext = ConfigData.Instance().LanguageConfigdata[i].Chinese;
                        break;
                    //英文
                    case LanguageType.英文:
                        langtext = ConfigData.Instance().LanguageConfigdata[i].English;
                        break;
                }
                break;
            }
            // Only entries that do not match reach this line, because a match breaks out first. So
            // a key missing from a non-empty list returns this markup, and an empty list returns
            // an empty string.
            langtext = "<color='red'>ERROR</color>";
        }

        //将查找到的文本返回出去
        return langtext;
    }
    #endregion
}
