/*
 * Defines field-only attributes, one of each per field, that carry settings for Inspector
 * visibility. One marks a field as hidden; the others name a bool, a set of bools or an enum field
 * whose value decides whether the field shows. They only store their constructor arguments and
 * draw nothing themselves.
 */
using UnityEngine;
using System;

/// <summary>
/// Helper属性，隐藏对象在Inspector中的显示
/// </summary>
[AttributeUsage(AttributeTargets.Field,
                Inherited = true, AllowMultiple = false)]
public class HideAttribute : PropertyAttribute
{

}

/// <summary>
/// Helper属性，是否根据bool值隐藏对象在Inspector中的显示
/// </summary>
[AttributeUsage(AttributeTargets.Field,
                Inherited = true, AllowMultiple = false)]
public class VisibilityWithBoolAttribute : PropertyAttribute
{
    /// <summary>
    /// The name is stored exactly as given, so it must match the target field's name as written.
    /// </summary>
    public string boolName;
    public bool isShowWithTrue;

    /// <summary>
    /// Helper属性，是否根据bool值隐藏对象在Inspector中的显示
    /// </summary>
    /// <param name="boolName">bool的变量名</param>
    /// <param name="isShowWithTrue">ture的时候显示或隐藏</param>
    public VisibilityWithBoolAttribute(string boolName, bool isShowWithTrue)
    {
        this.boolName = boolName;
        this.isShowWithTrue = isShowWithTrue;
    }
}

/// <summary>
/// Helper属性，是否根据一组Bool值隐藏对象在Inspector中的显示
/// </summary>
[AttributeUsage(AttributeTargets.Field,
                Inherited = true, AllowMultiple = false)]
public class VisibilityWithBoolsAttribute : PropertyAttribute
{
    public bool isShowWithTrue;
    /// <summary>
    /// Filled from the params list, so it may be empty or hold one name; nothing here enforces the
    /// minimum of two named in the doc comment.
    /// </summary>
    public string[] boolNames;
    
    /// <summary>
    /// Helper属性，是否根据一组Bool值隐藏对象在Inspector中的显示
    /// </summary>
    /// <param name="isShowWithTrue">全是ture或全不是ture的时候显示</param>
    /// <param name="boolNames">bool的变量名们，Min个数为2</param>
    public VisibilityWithBoolsAttribute(bool isShowWithTrue, params string[] boolNames)
    {
        this.isShowWithTrue = isShowWithTrue;
        this.boolNames = boolNames;
    }
}

/// <summary>
/// Helper属性，是否根据enum值隐藏对象在Inspector中的显示
/// </summary>
[AttributeUsage(AttributeTargets.Field,
                Inherited = true, AllowMultiple = false)]
public class VisibilityWithEnumAttribute : PropertyAttribute
{
    public string enumName;
    public bool isShowWithEqual;
    /// <summary>
    /// Filled from params; for example, ("mode", true, 0, 2) stores enumName "mode",
    /// isShowWithEqual true and the values {0, 2}.
    /// </summary>
    public int[] enumIndexs;

    /// <summary>
    /// Helper属性，是否根据enum值隐藏对象在Inspector中的显示
    /// </summary>
    /// <param name="enumName">枚举的变量名</param>
    /// <param name="isShowWithEqual">与枚举list所有值相等时显示，true表示相等是显示</param>
    /// <param name="enumIndexs">枚举list</param>
    public VisibilityWithEnumAttribute(string enumName, bool isShowWithEqual, params int[] enumIndexs)
    {
        this.enumName = enumName;
        this.isShowWithEqual = isShowWithEqual;
        this.enumIndexs = enumIndexs;
    }
}
