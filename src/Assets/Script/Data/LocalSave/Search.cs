/*
 * Holds the state of the last search. The position fields start at Define.defaultLocation, so a
 * fresh save has a position before any search, and the drop and monster-target collections start
 * empty rather than null.
 */
using System;
using System.Collections.Generic;
using app.data.radar.monster;

namespace app.data
{
	/// <summary>
	/// サーチの記録 (ローカルセーブのキャッシュに保存される)
	/// </summary>
	[Serializable]
	public class Search
	{
		// サーチで出現したドロップ
		public DropPoints dropPoints = new DropPoints();

		// 最後にサーチした時刻 (nullならサーチしていない)
		public DateTime? lastSearchDateTime = null;

		// 最後にサーチした位置
		public double lastSearchLatitude = Define.defaultLocation.latitude;
		public double lastSearchLongitude = Define.defaultLocation.longitude;

		// ver 2.0.0 サーチで出現したターゲットモンスター
		public List<Target> monsterTargets = new List<Target>();
	}
}
