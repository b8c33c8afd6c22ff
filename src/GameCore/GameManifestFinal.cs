/*
 * Parses key=value files and keeps the manifest's values cached until file points elsewhere, then
 * reads again.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;

namespace GameCore
{
	/// <summary>
	/// The game manifest: key=value lines shipped as Resources/game_manifest.txt, read once per file.
	/// </summary>
	public class GameManifestFinal
	{
		public static string file = Application.dataPath + "/Resources/game_manifest.txt";
		static string loaded;
		static Dictionary<string, string> values;

		public static string Get(string key, string def)
		{
			if (loaded != file)
			{
				values = Read(file);
				loaded = file;
			}
			return values.ContainsKey(key) ? values[key] : def;
		}

		// Reads key=value lines.
		public static Dictionary<string, string> Read(string path)
		{
			Dictionary<string, string> read = new Dictionary<string, string>();
			foreach (string line in File.ReadAllLines(path))
			{
				int i = line.IndexOf('=');
				// Lines lacking '=' or starting with it are skipped; the value is everything after
				// the first '=', so "a = b=c" gives key a with value "b=c"; a repeated key keeps
				// its last value.
				if (i > 0) read[line.Substring(0, i).Trim()] = line.Substring(i + 1).Trim();
			}
			return read;
		}
	}
}
