// Stand-in for the publisher's SDK (GMGSDK; no SDK here): ads, sign-in, share and remote config are not rebuilt; each call prints what it would do and answers as the SDK would on success.
using System;
using UnityEngine;

public enum PushType { AdBack, VideoBack }

public enum AdPlayResultCode { AdPlayFailed, AdPlayComplete, AdPlaySuccess, AdPlayDontNeedUpdateAction, AdPlayStop, VideoPlayStop, VideoPlayFailed, VideoPlayCantntUpdate }

public class GMGUser
{
    const string UidKey = "GMGSDK.uid";

    // The user id is made once and kept in PlayerPrefs, so it survives restarts.
    public string getUid()
    {
        string uid = PlayerPrefs.GetString(UidKey, "");
        if (uid.Length == 0)
        {
            uid = Guid.NewGuid().ToString("N").Substring(0, 10);
            PlayerPrefs.SetString(UidKey, uid);
            PlayerPrefs.Save();
        }
        return uid;
    }
}

public static class GMGSDK
{
    public static GMGUser user = new GMGUser();

    public static void ExitGame() { Application.Quit(); }

    public static void jumpToGP() { Host.Print("store page: " + Application.identifier); }

    public static void showComplaintDialog() { Host.Print("complaint dialog"); }

    public static void sendJoinGroupPageShowLog() { Host.Print("analytics: join_group_page_show"); }

    // No remote config server: the default is the answer.
    public static string getRemoteStringParam(string key, string def) { return def; }

    public static void jumpToFBPage(string url) { Host.Print("facebook page: " + url); }

    public static bool isInstallFB() { return false; }

    // The ad is reported watched to the end on the next frame (AdPlaySuccess, the code the game rewards).
    public static void ShowAdAndVideo(int pos, Action<bool, PushType, AdPlayResultCode, int> cb)
    {
        Host.Print("ad: " + pos);
        Engine.NextFrame(() => { if (cb != null) cb(true, PushType.VideoBack, AdPlayResultCode.AdPlaySuccess, pos); });
    }

    // The share is reported succeeded on the next frame.
    public static void shareFacebook(Action<bool> cb)
    {
        Host.Print("facebook share");
        Engine.NextFrame(() => { if (cb != null) cb(true); });
    }
}
