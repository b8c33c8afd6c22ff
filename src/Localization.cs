using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Texts by id or key from Resources/Localization.txt; an unknown key gives the key back.
/// </summary>
public class Localization
{
    static Dictionary<string, string> texts;

    public static string Get(string key)
    {
        if (texts == null)
        {
            texts = GameCore.GameManifestFinal.Read(Application.dataPath + "/Resources/Localization.txt");
        }
        return texts.ContainsKey(key) ? texts[key] : key;
    }

    public static string Get(int id, params object[] args)
    {
        return string.Format(Get(id.ToString()), args);
    }
}
