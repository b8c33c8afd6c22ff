using System;

namespace GameCore
{
	public class ServerTime
	{
		public static DateTime Now
		{
			get { return DateTime.Now; }
		}

		// Unix seconds of now.
		public static long Tickets
		{
			get { return Single<ServerTime>.Instance.ConvertToTimestamp(Now); }
		}

		public long ConvertToTimestamp(DateTime time)
		{
			return new DateTimeOffset(time).ToUnixTimeSeconds();
		}

		// Days since the epoch, counted by local time or by UTC.
		public int GetDayIndex(DateTime time, bool local)
		{
			DateTime day = local ? time.ToLocalTime() : time.ToUniversalTime();
			return (int)(day - DateTime.UnixEpoch).TotalDays;
		}
	}
}
