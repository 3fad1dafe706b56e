/// <summary>
/// 道具触发器被主角碰到后的处理方式（Proptrigger 的 VisibilityWithEnum 按序号 3 取永久获取）
/// </summary>
public enum DisposeProp
{
    收集,
    销毁,
    触碰,
    永久获取
}
