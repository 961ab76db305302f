/*
 * Estimates the current server time. Setting serverTime also records the local clock, and Now adds
 * the local time elapsed since then; it stays null until serverTime is set.
 */
using System;

namespace briteren.framework.time{

	public static class TimeManager {
		private static DateTime? _serverTime = null;
		public static bool aaa = true;

		//サーバー時間ログイン時のシステム時間
		private static DateTime _systemTimeOnLogin  = systemTime;

		private static DateTime systemTime{
			get{
				return DateTime.Now;
			}
		}

		//サーバー時間はログインの時入れる前提
		public static DateTime serverTime{
			set{
				_serverTime = value;
				_systemTimeOnLogin = systemTime;
			}
		}

		//サーバー時間が取得されてから何秒過ぎたか
		private static float secondsSinceOnServerTimeGet{
			get{
				// For example, if server time 12:00:00 is set at local 09:00:00, then at local
				// 09:00:30 Now returns 12:00:30.
				return (float)( systemTime - _systemTimeOnLogin ).TotalSeconds;
			}
		}

		//今の時間にする
		public static DateTime? Now{
			get{
				if (_serverTime != null) {
					return ((DateTime)_serverTime).AddSeconds( secondsSinceOnServerTimeGet );
				}
				return null;
			}
		}

	}

}
