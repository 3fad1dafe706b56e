/*
 * Lazily created singleton that reads one Resources text asset, named by the language constant,
 * into a key-value dictionary. GetValue then answers lookups from it and returns null for unknown
 * keys.
 */
using System.Collections.Generic;
using UnityEngine;
using System;

public class LocalizationManager
{
    private static LocalizationManager _instance;
    //Chinese English
    private const string chinese = "Chinese";
    private const string english = "English";
    public  const string language = english;
    Dictionary<string, string> dic = new Dictionary<string, string>();

    public LocalizationManager()
    {
        TextAsset data = Resources.Load<TextAsset>(language);
        string text = data.text;
        // Lines are split on '\n' only, so CRLF files leave a trailing '\r' on each value.
        string[] lines = text.Split('\n');
        foreach (var item in lines)
        {
            if (string.IsNullOrEmpty(item))
                continue;
            // Only the first two '=' parts are kept: "a=b=c" stores a mapped to b. A repeated key
            // makes Add throw, which ends construction.
            string[] pair = item.Split('=');
            if (pair.Length < 2)
                continue;
            dic.Add(pair[0], pair[1]);
        }
    }

    public static LocalizationManager GetInstance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new LocalizationManager();
            }
            return _instance;
        }
    }

    public string GetValue(string key)
    {
        if (!dic.ContainsKey(key))
        {
            return null;
        }
        else
        {
            string value = null;
            dic.TryGetValue(key, out value);
            return value;
        }
    }

}
