/*
 * Holds wallpaper awards as a dictionary from int keys to Wallpaper entries. Its static check
 * reads the status set shared through Awards.
 */
using UnityEngine;
using System;
using System.Linq;
using System.Collections.Generic;
using LitJson;
using system.extentions;
using briteren.framework;
using briteren.framework.util;
using UniRx;

using app.math;
using app.web;
using app.data;
using app.flow;
using app.ui.parts;
using app.ui;

namespace app.data.drop.award
{
	/// <summary>
	/// 壁紙
	/// </summary>
	[Serializable]
	public class Wallpapers : BinaryDeserializableDictionary<int, Wallpaper>
	{
		//---------------------------------------------------------

		/// <summary>
		/// 更新する
		/// </summary>
		/// <param name="wallpaperIds">壁紙ID</param>
		public static void update(HashSet<int> wallpaperIds)
		{
		}

		/// <summary>
		/// 指定壁紙はダウンロード済み？
		/// </summary>
		/// <param name="daid">壁紙ID</param>
		/// <returns></returns>
		public static bool isOpen(int daid)
		{
			// Returns true only when daid is in Awards._status. Awards.update replaces that set
			// whole, so the answer follows the latest set passed to it.
			if(Awards._status.Contains(daid))return true;
			return false;
		}
	}
}
