using System.Collections.Generic;

namespace GameCore
{
	/// <summary>
	/// The game manifest as the editor reads it, outside play mode.
	/// </summary>
	public class GameManifestEditor
	{
		static Dictionary<string, string> values;

		public static void TryLoad()
		{
			if (values == null) values = GameManifestFinal.Read(GameManifestFinal.file);
		}

		public static string GetRegion(string def)
		{
			return values != null && values.ContainsKey("region") ? values["region"] : def;
		}
	}
}
