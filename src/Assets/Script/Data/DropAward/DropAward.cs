/*
 * Models time-limited drop awards (wallpapers, dungeon names and monsters) built from the
 * drop-award download response, and filters them for display. Award.createFrom<T> copies one
 * response entry into a subclass instance, turning op == 1 into locked and parsing the begin and
 * finish strings with ToDateTime. Manager keeps two static id sets, free and unlocked, filled by
 * free and unlock. An award's isUnlocked and isFree read those sets, so they change as soon as
 * either method runs. Manager's listing methods read the master from DataInterface.masterData,
 * keep awards that are unlocked and inside their period, and order them by seq.
 */
using System.Collections.Generic;
using System;
using System.Linq;
using briteren.framework.localsave;
using app.web.api;

namespace app.data.drop.award
{
	[Serializable]
	public class Award
	{
		/// <summary>
		/// Folder prefix shared by iconImagePath and Wallpaper.previewImagePath.
		/// </summary>
		public static string RootPath = "daid/";
		public int daid = 0;
		public int seq = 0;
		public bool locked = false;
		public string name;
		public Drops drops = null;
		public System.DateTime begin;
		public System.DateTime finish;

		/// <summary>
		/// True only strictly between begin and finish, so it is false at exactly begin or exactly
		/// finish; isOpen uses the same test.
		/// </summary>
		public bool enable { get { return begin < Framework.clientTime && Framework.clientTime < finish; } }

		public string iconImagePath
		{
			get
			{
				// D4 pads the id to at least four digits, so daid 7 gives "daid/0007.png"; ids
				// with five or more digits are kept whole.
				string daid_4 = string.Format( "{0:D4}", daid ) + ".png";
				return RootPath + daid_4;
			}
		}

		/// <summary>
		/// The new() constraint lets every subclass share this copy, and the subclass createFrom
		/// methods pass their own response entries into it.
		/// </summary>
		public static T createFrom<T>( app.web.api.pr_download_drop_award.Response.Award award ) where T : Award, new()
		{
			var instance = new T();
			instance.daid = award.daid;
			// Any op value other than 1 leaves the award unlocked from the start.
			instance.locked = (award.op == 1);
			instance.seq = award.seq;
			instance.name = award.name;
			instance.drops = Drops.create( award.drops );
			instance.begin = award.begin.ToDateTime();
			instance.finish = award.finish.ToDateTime();
			return	instance;
		}

		// アンロック条件が満たされているか否か
		public	bool	isUnlocked	{ get { return !locked || Manager.isUnlocked(daid); } }
		public	bool	isOpen		{ get { return (begin < Framework.clientTime && Framework.clientTime < finish); } }
		/// <summary>
		/// Reads Manager's static free set, so the result is the same for every award that shares
		/// this daid.
		/// </summary>
		public	bool	isFree		{ get { return Manager.isFree(daid) ; } }
	}

	//マスタデータに置く関数を作るとEasyRpcの初回フェッチ前のMasetrDataにnullが登録されるので別のクラスにしてる
	[Serializable]
	public class Master
	{
		public Dictionary<int, Wallpaper> wallpapers = new Dictionary<int, Wallpaper>(); //壁紙
		public Dictionary<int, Dungeon> dungeons = new Dictionary<int, Dungeon>(); //ダンジョン名
		public Dictionary<int, Monster> monsters = new Dictionary<int, Monster>(); //モンスター
	}

	//壁紙
	[Serializable]
	public class Wallpaper : Award
	{
		public static Wallpaper createFrom( app.web.api.pr_download_drop_award.Response.Wallpaper wallpaper )
		{
			return Award.createFrom<Wallpaper>( wallpaper );
		}

		public string previewImagePath
		{
			get
			{
				string daid_4 = string.Format( "{0:D4}", daid ) + "_p.png";
				return Award.RootPath + daid_4;
			}
		}
	}

	//ダンジョン名
	[Serializable]
	public class Dungeon : Award
	{
		public static Dungeon createFrom( app.web.api.pr_download_drop_award.Response.Dungeon dungeon )
		{
			return Award.createFrom<Dungeon>( dungeon );
		}
	}

	//モンスター
	[Serializable]
	public class Monster : Award
	{
		public static Monster createFrom( app.web.api.pr_download_drop_award.Response.Monster monster )
		{
			return Award.createFrom<Monster>( monster );
		}
	}

	public class Manager
	{
		/// <summary>
		/// Both sets are static, so every Manager instance shares them for the life of the process;
		/// this class only ever adds to them.
		/// </summary>
		public static HashSet<int> _freeList = new HashSet<int>();			// フリー解放済みのリスト.
		private static HashSet<int> _unlockedList = new HashSet<int>();	// 解禁済みのリスト

		/// <summary>
		/// Read again on every call, so listings always see the current master; if dropAwardMaster
		/// is null, the listing methods throw.
		/// </summary>
		private Master	master { get { return DataInterface.masterData.dropAwardMaster; } }

		public static bool	isFree(int id)
		{
			if (_freeList.Contains(id)) return true;
			return false;
		}

		public static bool	isUnlocked(int id)
		{
			if (_unlockedList.Contains(id)) return true;
			return false;
		}

		// フリー解放したIDを登録する.
		public void	free(List<int> idList)
		{
			// A HashSet ignores duplicates, so registering the same id twice has no further
			// effect.
			foreach (var id in idList) {
				_freeList.Add(id);
			}
		}

		// アンロックしたIDを登録する.
		public void	unlock(List<int> unlockIdList)
		{
			foreach(var id in unlockIdList) {
				_unlockedList.Add(id);
			}
		}
		
		public IEnumerable<Wallpaper>	wallpapers()
		{
			// The query is deferred, so the filters use the clock and the unlock set as they are
			// when the caller enumerates the result. A locked award passes only after unlock has
			// registered its daid.
			return this.master.wallpapers.Values
				.Where(award => award.isUnlocked)	// アンロック条件が満たされている.
				.Where(award => award.isOpen)		// 期間内にある.
				.OrderBy(award => award.seq);
		}

		public IEnumerable<Dungeon>		dungeons()
		{
			return this.master.dungeons.Values
				.Where(award => award.isUnlocked)	// アンロック条件が満たされている.
				.Where(award => award.isOpen)		// 期間内にある.
				.OrderBy(award => award.seq);
		}
		
		public IEnumerable<Monster>		monsters()
		{
			return this.master.monsters.Values
				.Where(award => award.isUnlocked)	// アンロック条件が満たされている.
				.Where(award => award.isOpen)		// 期間内にある.
				.OrderBy(award => award.seq);
		}
	}
}
