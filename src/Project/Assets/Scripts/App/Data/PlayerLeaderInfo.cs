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
		/// プラス値(HP,攻撃,回復の合計)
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
		public static PlayerLeaderInfo create(LeaderCard lc)
		{
			var result = new PlayerLeaderInfo();
			if (lc == null)
			{
				return result;
			}
			result.id = lc.cid;
			result.level = lc.lv;
			if (lc.eq != null)
			{
				result.plus = lc.eq.plus_hp + lc.eq.plus_atk + lc.eq.plus_rec;
				result.覚醒スキル値 = lc.eq.覚醒スキル値;
				result.潜在覚醒スキル値 = lc.eq.潜在覚醒スキル値;
			}
			return result;
		}
	}
}
