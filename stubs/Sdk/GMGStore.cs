// Stand-in for the publisher's billing SDK (no store here): every purchase is answered unpaid on the next frame; only a test may make purchases paid.
using System;
using System.Collections.Generic;
using UnityEngine;

public static class GMGStore
{
    static bool paid;
    static readonly List<int> bought = new List<int>();

    static GMGStore() { Engine.Reset += () => { paid = false; bought.Clear(); }; }

    // For tests only: the game never calls this; the run starts (and every Engine reset returns) unpaid.
    public static void SetPaidForTest(bool isPaid) { paid = isPaid; }

    public static void Buy(int chargeId, Action<bool> onResult)
    {
        Host.Print("store: buy " + chargeId);
        bool result = paid;
        if (result) bought.Add(chargeId);
        Engine.NextFrame(() => { if (onResult != null) onResult(result); });
    }

    // The charge ids paid for earlier in this process.
    public static void Restore(Action<int[]> onRestored)
    {
        int[] ids = bought.ToArray();
        Engine.NextFrame(() => { if (onRestored != null) onRestored(ids); });
    }

    public static void QueryUnfinished(Action<int[]> onFound)
    {
        Engine.NextFrame(() => { if (onFound != null) onFound(new int[0]); });
    }
}
