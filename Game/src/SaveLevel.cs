/*
 * Serializable per-level save record: its id, diamond pickup and pass flags.
 */
using System;
using UnityEngine; 
using ObscuredTypes = CodeStage.AntiCheat.ObscuredTypes;

[Serializable]
public class SaveLevel
{ 
    public  ObscuredTypes.ObscuredInt levelId;                       //关卡ID
    public ObscuredTypes.ObscuredBool  isGetDiamond;  
    public ObscuredTypes.ObscuredBool isPass;  
}
