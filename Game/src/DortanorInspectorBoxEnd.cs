/*
 * Field attribute, usable repeatedly on one field, that passes BOX_END to the DortanorInspector
 * base.
 */
using System;
using UnityEngine;

[AttributeUsageAttribute(AttributeTargets.Field, AllowMultiple=true)]
public class DortanorInspectorBoxEnd : DortanorInspector {

	public DortanorInspectorBoxEnd():base(DortanorInspectorType.BOX_END){
	}
}
