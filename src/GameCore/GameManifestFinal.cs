using System.Collections.Generic;
using System.IO;
using UnityEngine;

namespace GameCore
{
	/// <summary>
	/// The game manifest: key=value lines shipped as Resources/game_manifest.txt.
	/// </summary>
	public class GameManifestFinal
	{
		public static string file = Application.dataPath + "/Resources/game_manifest.txt";

		public static string Get(string key, string def)
		{
			Dictionary<string, string> values = Read();
			return values.ContainsKey(key) ? values[key] : def;
		}

		public static Dictionary<string, string> Read()
		{
			Dictionary<string, string> values = new Dictionary<string, string>();
			foreach (string line in File.ReadAllLines(file))
			{
				int i = line.IndexOf('=');
				if (i > 0) values[line.Substring(0, i).Trim()] = line.Substring(i + 1).Trim();
			}
			return values;
		}
	}
}
