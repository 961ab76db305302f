using UnityEngine;
using System;

namespace app.data
{
	/// <summary>
	/// リーダーモンスターの情報 (プレイヤーや助っ人のリーダー)
	/// </summary>
	public class PlayerLeaderInfo
	{
		/// <summary>
		/// モンスターID(カードのマスタID)
		/// </summary>
		public int id;

		/// <summary>
		/// レベル
		/// </summary>
		public int level;

		/// <summary>
		/// プラス値
		/// </summary>
		public int plus;

		/// <summary>
		/// 覚醒スキル値
		/// </summary>
		public int 覚醒スキル値;

		/// <summary>
		/// 潜在覚醒スキル値(スロットごとのビット列)
		/// </summary>
		public long 潜在覚醒スキル値;

		/// <summary>
		/// 生成
		/// </summary>
		public static PlayerLeaderInfo create(app.web.api.LeaderCard lc)
		{
			var result = new PlayerLeaderInfo();
			if (lc == null)
			{
				return result;
			}
			result.id = lc.id;
			result.level = lc.level;
			result.plus = lc.plus;
			result.覚醒スキル値 = lc.覚醒スキル値;
			result.潜在覚醒スキル値 = lc.潜在覚醒スキル値;
			return result;
		}
	}
}
