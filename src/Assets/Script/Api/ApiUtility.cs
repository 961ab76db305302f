/*
 * Shortcuts for the player ID and the current client time as a UNIX time value, read again on
 * every access.
 */
namespace app.web.api
{
		public static class ApiUtility
		{
				// プレイヤーID
				public static int pid { get { return app.data.DataInterface.pid; } }

				// サーバー時刻のUNIX時間 (ログイン時にサーバー時刻に合わせてある)
				public static long timeStamp { get { return Framework.clientTime.ToUnixTime(); } }
		}
}
