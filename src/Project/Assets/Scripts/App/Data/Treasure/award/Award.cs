/*
 * Copies one treasure award from the download response field by field and derives its image paths
 * and display state. isDisplay holds from begin up to, but not including, finish, measured against
 * Framework.clientTime. hasExpiration also needs finish to be under 365 days away, so a finish 400
 * days ahead shows no deadline.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using briteren.framework;

using app.web.api;

namespace app.data.treasure.award
{
	/// <summary>
	/// トレジャー景品 (スタンプを集めるともらえる報酬)
	/// </summary>
	[Serializable]
	public class Award
	{
		/// <summary>
		/// イベント種別
		/// </summary>
		public static class EventType
		{
			public const int 通常 = 0;
		}

		/// <summary>
		/// This is a static field, not a constant, so assigning it changes every award's paths.
		/// </summary>
		public static string RootPath = "taid/";

		public int seq = 0;				// 並び順
		public int imgid = 0;			// 画像ID
		public int eventType = EventType.通常;		// イベント種別
		public int taid = 0;			// 景品ID(=トレジャーのスタンプタイプ)
		public int treasures = 0;		// 景品がもらえるスタンプの数
		public string name;				// 景品名
		public DateTime begin;			// 開始
		public DateTime finish;			// 終了
		public bool listup = true;		// 期限を表示する

		public static Award createFrom(pr_download_treasure_award.Response.Award award)
		{
			var instance = new Award();
			instance.seq = award.seq;
			instance.imgid = award.imgid;
			instance.eventType = award.eventType;
			instance.taid = award.taid;
			instance.treasures = award.treasures;
			instance.name = award.name;
			instance.begin = award.begin;
			instance.finish = award.finish;
			instance.listup = award.listup;
			return instance;
		}

		private string imagePath(string suffix)
		{
			// imgid is padded to four digits, so imgid 7 with "_on" gives "taid/0007_on.png".
			return RootPath + string.Format("{0:D4}", imgid) + suffix + ".png";
		}

		public string iconImagePath { get { return imagePath(""); } }
		public string stampOnImagePath { get { return imagePath("_on"); } }
		public string stampOffImagePath { get { return imagePath("_off"); } }

		// 開始時刻を過ぎている
		public bool isOpen { get { return begin <= Framework.clientTime; } }

		// 終了時刻を過ぎた
		public bool isExpirated { get { return finish <= Framework.clientTime; } }

		// 今表示すべきか(期間内)
		public bool isDisplay { get { return isOpen && !isExpirated; } }

		// 期限が一年より先の景品は常設として期限を出さない
		public bool hasExpiration { get { return isDisplay && (finish - Framework.clientTime).TotalDays < 365; } }
	}
}
