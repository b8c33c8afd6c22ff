using System.Collections.Generic;

namespace GameCore
{
	/// <summary>
	/// The player's session: cookie, user info, and the version info set by the version check.
	/// </summary>
	public class GameInfo
	{
		public static string Cookie;
		public static UserInfo UserInfo = new UserInfo();
		public VersionInfo versionInfo;

		// The player's uid under a second name: one value.
		public static string UID
		{
			get { return UserInfo.UID; }
			set { UserInfo.UID = value; }
		}
	}

	public class UserInfo
	{
		public string UID;
		public UnionData club;
	}

	public class UnionData
	{
		public int id;
		public string name;
		public int level;
		public long time;
	}

	public class VersionInfo
	{
		public int usephp;
		public int AndroidLowMem;
		public Dictionary<string, PfcodeInfo> pfcode;
	}

	public class PfcodeInfo
	{
		public string branch;
	}
}
