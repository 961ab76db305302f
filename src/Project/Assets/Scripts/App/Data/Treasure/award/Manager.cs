/*
 * Looks up the treasure awards that are enabled now in the master data. Each public read calls
 * update first, which rebuilds cache from master.enableDictionary, so results reflect the master
 * at call time. A missing master gives an empty cache rather than an error.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

using app.data;

namespace app.data.treasure.award
{
	/// <summary>
	/// トレジャー景品の管理 (マスタから今有効な景品を引く)
	/// </summary>
	public class Manager
	{
		/// <summary>
		/// Read through DataInterface on each access, so a master loaded after construction is
		/// picked up by the next update.
		/// </summary>
		private Master master { get { return DataInterface.masterData.treasureAwardMaster; } }

		/// <summary>
		/// 今有効な景品 (taidがキー)
		/// </summary>
		public Dictionary<int, Award> cache = new Dictionary<int, Award>();

		public Manager()
		{
			update();
		}

		/// <summary>
		/// 有効な景品を取り直す
		/// </summary>
		public void update()
		{
			if (master == null)
			{
				cache = new Dictionary<int, Award>();
				return;
			}
			// The cache is replaced, not filled in place, so a dictionary taken earlier keeps its
			// old contents.
			cache = master.enableDictionary();
		}

		/// <summary>
		/// 有効な景品の一覧
		/// </summary>
		public IEnumerable<Award> awards()
		{
			update();
			return cache.Values.OrderBy(award => award.seq);
		}

		/// <summary>
		/// スタンプタイプの景品 (無ければnull)
		/// </summary>
		public Award award(int stype)
		{
			update();
			Award result;
			// If stype is not a key, TryGetValue leaves result null.
			cache.TryGetValue(stype, out result);
			return result;
		}
	}
}
