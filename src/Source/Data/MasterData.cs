/*
 * Gathers the downloaded master tables (cards, drop and treasure awards, beacon data,
 * achievements, monsters) with one version number per table.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

namespace app.data
{
	[Serializable]
	public class MasterData
	{	
		[Serializable]
		public class Version
		{
			public int cardVersion = 0;
			public int dropAwardsVersion = 0;
			public int treasureAwardsVersion = 0;
			public int beaconDataVersion = 0;
			public int monstersVersion = 0;
			public int achievementsVersion = 0;
		}

		public Version version = new Version();	//各マスター毎のバージョン
		/// <summary>
		/// These stay null until filled. MonsterCollection and drop.award.Manager read them and
		/// would throw while they are null.
		/// </summary>
		public Cards cards = null;
		public drop.award.Master  dropAwardMaster = null;
		public treasure.award.Master  treasureAwardMaster = null;  //宝箱情報
		public List<string> beaconData = null;	//Bluetoothデータ
		public Dictionary<int, Achievement> achievements;  //解放状態
		public Dictionary<int, Monster> monsters;  //魔物
	}
}
