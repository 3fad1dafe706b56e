/// <summary>
/// 逻辑模块的基类，登记在 ModuleManager 中；注销时 Release
/// </summary>
public abstract class BaseModule
{
    public abstract void Release();
}
