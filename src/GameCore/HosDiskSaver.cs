/*
 * Keeps string records on one lazily made instance and saves them as key=value lines.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace GameCore
{
	/// <summary>
	/// Records kept on disk, in a file under Config.FilePath.
	/// </summary>
	public class HosDiskSaver
	{
		static HosDiskSaver single;
		public Dictionary<string, string> records = new Dictionary<string, string>();

		public static HosDiskSaver GetSingle()
		{
			if (single == null) single = new HosDiskSaver();
			return single;
		}

		public void Save(bool force)
		{
			Directory.CreateDirectory(Config.FilePath);
			// Every save rewrites the whole file; the file name is appended straight to
			// Config.FilePath, with no separator added.
			File.WriteAllLines(Config.FilePath + "HosDisk.txt", records.Select(r => r.Key + "=" + r.Value));
		}
	}
}
