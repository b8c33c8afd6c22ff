/*
 * Loads the static data tables from one JSON file on first access and keeps them for the run; G
 * and GetSingle give that same instance.
 */
using System.Collections.Generic;
using System.IO;
using NbaLitJson;
using UnityEngine;

namespace GameCore
{
	public enum MessageErrorShowType { FLOW_VIEW, DIALGE, CHAT }

	/// <summary>
	/// The static data tables, loaded on first use from Resources/StaticData.json.
	/// </summary>
	public class StaticDatar
	{
		static StaticDatar single;

		public JDBaseTable m_base_dic;
		public Dictionary<string, JDSysError> m_SysError_dic;
		public Dictionary<string, JDErrorCode> m_errorCode_dic;
		public Dictionary<string, JDAchievement> m_achieve_dic;

		public static StaticDatar G
		{
			get { return GetSingle(); }
		}

		public static StaticDatar GetSingle()
		{
			if (single == null)
			{
				// LitJson maps JSON keys onto these fields by name, so a table missing from the
				// file leaves its field null; if reading or parsing throws, single stays null and
				// the next access tries again.
				single = JsonMapper.Instance.ToObject<StaticDatar>(File.ReadAllText(Application.dataPath + "/Resources/StaticData.json"));
			}
			return single;
		}
	}

	public class JDBaseTable : Dictionary<string, JDBase>
	{
		public JDBase GetElement(string key)
		{
			// The indexer throws KeyNotFoundException for an unknown key instead of giving null.
			return this[key];
		}
	}

	public class JDBase
	{
		public string val;
	}

	public class JDSysError
	{
		public string msg;
		public int show_type;
	}

	public class JDErrorCode
	{
		public string chinese;
	}

	public class JDAchievement
	{
		public int type;
		public long num;
	}
}
