/// <summary>
/// 可使用物品的基类，按 mItemId 登记在 GoodManager 中
/// </summary>
public abstract class BaseGood
{
    public int mItemId;

    public abstract void UseGood(int count);
}
