/// <summary>
/// 消息：MessageEvent 委托传递的参数
/// </summary>
public class Message
{
}
