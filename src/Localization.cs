using System.Collections.Generic;
using System.IO;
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
            texts = new Dictionary<string, string>();
            foreach (string line in File.ReadAllLines(Application.dataPath + "/Resources/Localization.txt"))
            {
                int i = line.IndexOf('=');
                if (i > 0) texts[line.Substring(0, i)] = line.Substring(i + 1);
            }
        }
        return texts.ContainsKey(key) ? texts[key] : key;
    }

    public static string Get(int id, params object[] args)
    {
        return string.Format(Get(id.ToString()), args);
    }
}
