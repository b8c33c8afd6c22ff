using System;
using System.Collections;
using BaseNetworkFrame;

namespace GameCore
{
	public class TimerMgr
	{
		/// <summary>
		/// Runs the callback after the given seconds, through a coroutine.
		/// </summary>
		public void GlobalWait(float seconds, Action callback)
		{
			CoroutineService.Start(Wait(seconds, callback));
		}

		IEnumerator Wait(float seconds, Action callback)
		{
			DateTime end = DateTime.Now.AddSeconds(seconds);
			while (DateTime.Now < end)
			{
				yield return null;
			}
			callback();
		}
	}
}
