/*
 * Carries a display name in name, and AllowMultiple false permits one per target.
 */
using System;
using UnityEngine;

/// <summary>
/// Helper属性，Inspector 中显示的中文名（字段或类）
/// </summary>
[AttributeUsage(AttributeTargets.All, Inherited = true, AllowMultiple = false)]
public class CNNameAttribute : PropertyAttribute
{
    public readonly string name;

    public CNNameAttribute(string name)
    {
        this.name = name;
    }
}
