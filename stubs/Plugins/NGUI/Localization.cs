// Stand-in for NGUI's Localization: Get asks the lookup the app installs (the host points it at the app's
// language table) and falls back to the key itself.
using System;

public static class Localization
{
    public static Func<string, string> lookup;

    public static string Get(string key)
    {
        string text = lookup != null && key != null ? lookup(key) : null;
        return text ?? key;
    }
}
