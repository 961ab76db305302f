/*
 * Builds a PadPlayerInfo from a player-data response. Camp and leader info are taken from the
 * response only while App.link reports a link.
 */
using UnityEngine;
using LitJson;
using app.web.api;

namespace app.data
{
	public class PadPlayerInfo
	{
		/// <summary>
		/// プレイヤー名
		/// </summary>
		public string playerName;

		/// <summary>
		/// もっている冠
		/// </summary>
		public int crowns;

		/// <summary>
		/// バトルランク
		/// </summary>
		public string rank;

		//---------------------------------------------------------

		/// <summary>
		/// 陣営
		/// </summary>
		public int camp = -1;

		/// <summary>
		/// ギルドリーダー情報
		/// </summary>
		public PlayerLeaderInfo leaderInfo;

		/// <summary>
		/// 生成
		/// </summary>
		public static PadPlayerInfo create(pr_get_player_data.Response response)
		{
			var player = new PadPlayerInfo();
			player.playerName = response.name;
			// The level is stored as text, so lv 12 becomes "12".
			player.rank = response.lv.ToString();
			player.crowns = response.crown;
			if (App.link.isLinked)
			{
				player.camp = response.camp;
				player.leaderInfo = PlayerLeaderInfo.create(response.lc);
			}
			else
			{
				// An unlinked player gets camp -1 and keeps a null leaderInfo.
				player.camp = -1;
			}
			return player;
		}
	}
}
