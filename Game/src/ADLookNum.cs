/// <summary>
/// Rewarded-ad slots with a daily view limit. The names are PlayerPrefs keys ("ADLookNum" + name),
/// so renaming a member loses its saved count.
/// </summary>
public enum ADLookNum
{
    None,
    OnlineBox,
    RefreshGunClip,
    MainDiamond
}
