using System;

namespace app.data
{
	/// <summary>
	/// 本日の行動
	/// </summary>
	[Serializable]
	public class TodaysActivityInfo
	{
		public int movingDistance = 0;	// 本日の移動距離(m)
	}
}
