/*
 * Loads an XML TextAsset from Resources and turns each child of its root into a new T. It copies
 * every attribute whose name matches a public field of T, converting the text to that field's
 * type. The path and the instance being filled are static, held separately for each T.
 */
using System;
using System.Reflection;
using System.Collections.Generic;
using System.Xml.Linq;
using UnityEngine;

public static class ReadXML<T> where T : class
{
    private static string path = null; //存储的位置  

    //读取xml 根据name 来获取xml文件  
    private static T target = default(T);

    static void SetXmlPath(string p)
    {
        path = p;
    }

    private static XElement LoadXML()
    {
        if (path == null) { return null; }

        TextAsset ta = (TextAsset)Resources.Load(path);
        return XElement.Parse(ta.text);
    }
    //创建的实例  
    private static void CreateInitiate()
    {
        Type type = typeof(T);
        // Only a public parameterless constructor is found; for a T without one, ci is null and
        // the Invoke call fails.
        ConstructorInfo ci = type.GetConstructor(Type.EmptyTypes); //获取空的构造函数  
        target = (T)ci.Invoke(null);
    }
    public static List<T> ReadElements(string path)
    {
        SetXmlPath(path);
        List<T> elems = new List<T>();
        XElement root = LoadXML();
        foreach (XElement ele in root.Elements())
        {
            elems.Add(ReadElement(ele));
        }
        return elems;
    }
    private static T ReadElement(XElement xml)
    {
        if (target != null) { target = null; }
        CreateInitiate();
        Type type = target.GetType();
        FieldInfo[] fis = type.GetFields();
        string strName = string.Empty;
        foreach (FieldInfo fi in fis)
        {
            strName = fi.Name;
            if (xml.Attribute(strName) != null)
            {
                fi.SetValue(target, Convert.ChangeType(xml.Attribute(strName).Value, fi.FieldType));
            }
        }
        return target;
    }
}
