/*
 * Field attribute, usable repeatedly on one field, whose constructor passes HIDE to the
 * DortanorInspector base.
 */
using System;
using UnityEngine;

/// <summary>
/// コンポーネントのインスペクタ上の変数を書かないようにする
/// </summary>
[AttributeUsageAttribute(AttributeTargets.Field, AllowMultiple=true)]
public class DortanorInspectorHide : DortanorInspector {
	
	public DortanorInspectorHide():base(DortanorInspectorType.HIDE){
	}
}
