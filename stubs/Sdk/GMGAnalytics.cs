// Stand-in for the publisher's analytics SDK (no analytics here): each event prints one `analytics:` line.
using System.Text;
using UnityEngine;

public static class GMGAnalytics
{
    public static void Event(string name, params object[] values)
    {
        var sb = new StringBuilder("analytics: ").Append(name);
        if (values != null) foreach (object v in values) sb.Append(' ').Append(v);
        Host.Print(sb.ToString());
    }
}
