/*
 * One spawn wave: its start delay and the list of enemies it creates.
 */
using System.Collections.Generic;

/// <summary>
/// 一波怪物：波次延迟与这一波的怪物
/// </summary>
[System.Serializable]
public class EnemyCreatConfig
{
    public float creatDelayTm;//上一波结束后开始这一波的延迟

    public List<EnemyClass> Enemys = new List<EnemyClass>();
}
