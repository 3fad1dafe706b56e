/// <summary>
/// 怪物对话，数值即TalkPanel.talks的下标
/// </summary>
public enum EnemyTalkType
{
    怪物爆炸,
    怪物狂暴
}
