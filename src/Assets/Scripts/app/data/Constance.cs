using UnityEngine;

namespace app.data
{
	/// <summary>
	/// These defaults stand until server values replace them. The two walking thresholds start at
	/// 0.
	/// </summary>
	public class Constance
	{
		//+++++ ver 2.1.1 対応  +++++

		// 歩きスマホに注意ダイアログ表示距離、時間
		public int 歩きスマホに注意ダイアログ表示距離閾値;				// この距離を超えた時ダイアログを表示する
		public int 歩きスマホに注意ダイアログ表示時間閾値;				// この時間を超えた時ダイアログを表示する(単位：秒)

		// ビーコン検知距離
		public int ビーコン検知距離 = 2;			// (単位：メートル)

		// モンスター図鑑最大所持数
		public int モンスター図鑑最大所持数 = 9;
	}
}
