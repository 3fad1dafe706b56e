/// <summary>
/// 怪物出场方式，数值即出场动画的ComeStateI（躺地的起立动画WakeUpI同号）
/// </summary>
public enum ComeState
{
    起立地上0,
    掉落出现,
    起立地上2
}
