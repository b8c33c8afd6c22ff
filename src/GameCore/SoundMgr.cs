/*
 * Keeps the sound-effect and music switches, both on at start, on one lazily made instance; each
 * switch sets and logs its flag.
 */
using UnityEngine;

namespace GameCore
{
	public class SoundMgr
	{
		static SoundMgr single;
		public bool seOn = true;
		public bool bgmOn = true;

		public static SoundMgr GetSingle()
		{
			if (single == null) single = new SoundMgr();
			return single;
		}

		public void switch_se(bool on)
		{
			seOn = on;
			Debug.Log("[Sound] effects " + on);
		}

		public void switch_bgm(bool on)
		{
			bgmOn = on;
			Debug.Log("[Sound] music " + on);
		}
	}
}
