using UnityEngine;
using System;
using System.Collections.Generic;
using LitJson;
using briteren.framework;

using app.math;
using app.web;
using app.data;
using app.flow;
using app.ui.parts;
using app.ui;

namespace app.data.drop.award
{
	/// <summary>
	/// 交換可能な景品
	/// </summary>
	[Serializable]
	public class Awards
	{
		/// <summary>
		/// 壁紙
		/// </summary>
		public Wallpapers wallpapers = new Wallpapers();

		/// <summary>
		/// ダンジョン
		/// </summary>
		public Dungeons dungeons = new Dungeons();

		/// <summary>
		/// モンスター
		/// </summary>
		public Monsters monsters = new Monsters();

		//---------------------------------------------------------

		/// <summary>
		/// 景品の状態
		/// </summary>
		public static HashSet<int> _status = new HashSet<int>();

		/// <summary>
		/// 景品の状態を更新する
		/// </summary>
		/// <param name="status">景品の状態</param>
		public static void update(HashSet<int> status)
		{
			// Replaces the shared set by reference rather than copying it. Later changes to the
			// passed set are therefore seen by Wallpapers.isOpen.
			_status = status;
		}
	}
}
