// Stand-in for the game's own server (redeem codes; no server here): it refuses every code, on the next frame.
using System;
using UnityEngine;

public static class GameServer
{
    public static void Redeem(string code, Action<bool, string> onAnswer)
    {
        Host.Print("server: redeem " + code);
        Engine.NextFrame(() => { if (onAnswer != null) onAnswer(false, "invalid code"); });
    }
}
