/*
 * Several award entries may share a taid, and these methods reduce them to one current entry per
 * taid: the earliest-beginning entry that is open and not expired. The two list methods and the
 * dictionary all build on that choice and order by seq.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using LitJson;
using system.extentions;
using briteren.framework;

using app.data.drop.award;
using app.math;
using app.web;
using app.data;
using app.flow;
using app.ui.parts;
using app.ui;

namespace app.data.treasure.award
{
	/// <summary>
	/// ドロップ景品
	/// </summary>
	public class Master : List<Award>
	{
		/// <summary>
		/// 有効な景品をtaidをキーにした辞書で取得する
		/// </summary>
		/// <returns></returns>
		public Dictionary<int, Award> enableDictionary()
		{
			var dic = new Dictionary<int, Award>();
			foreach(var e in enables())
			{
				// No key is overwritten here, because enables() yields one entry per taid.
				dic[e.taid] = e;
			}
			return dic;
		}

		/// <summary>
		/// 表示すべき景品取得（取得期間内的な意味で）
		/// </summary>
		/// <returns></returns>
		public IEnumerable<Award> enables()
		{
			return this
				.Select(award => award.taid)
				.Distinct()
				.Select(taid => target(taid))
				.Where(award => award != null)
				.OrderBy(award => award.seq);
		}

		/// <summary>
		/// 表示すべき景品取得（今表示すべきかという意味でIsDisplay使ってる）
		/// </summary>
		/// <returns></returns>
		public IEnumerable<Award> displayList()
		{
			// isDisplay is checked after the per-taid choice, so a taid whose chosen entry is
			// hidden is dropped entirely.
			return this
				.Select(award => award.taid)
				.Distinct()
				.Select(taid => target(taid))
				.Where(award => award != null)
				.Where(award => award.isDisplay)
				.OrderBy(award => award.seq);
		}

		/// <summary>
		/// 対象は開催中のはず
		/// </summary>
		/// <param name="taid"></param>
		private Award target(int taid)
		{
			// For example, open, unexpired entries with taid 5 that begin at 10 and 20 give the
			// one beginning at 10. If no entry qualifies, the result is null and callers filter it
			// out.
			return this
				.Where(award => award.taid == taid)
				.Where(award => award.isOpen)
				.Where(award => !award.isExpirated)
				.OrderBy(award => award.begin)
				.FirstOrDefault();
		}
	}
}
