/*
 * Central static access point for game state. DataInterface exposes master data, proxies onto
 * LocalSaveManager's core and cache, ReactiveProperty streams for UI-facing data, location helpers
 * and bootstrap settings. init must run before anything touches the streams, since they are null
 * until it creates them. DataManager then updates treasures and binds saved option settings and
 * activity data into those streams, with subscriptions that write changes back to the cache. Drops
 * is a drop-type-to-count dictionary with totals, formatting and element-wise arithmetic, and
 * LocalDrops adds a string recording the order in which drops arrived.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using sharonjl.utils;
using UniRx;
using app.system.push;
using app.data.radar.monster;
using app.data.radar.treasure;
using briteren.framework.resource;
using app.data.drop;
using app.data.treasure;
using briteren.framework;
using app.data.radar.monster.kagikakko;
using app.system.push.kagikakko;
using briteren.framework.util;
using app.system.logging;
using app.data.server;

namespace app.data
{
	///////////////////////////
	// データ用クラスをstatic参照していると、
	// シリアライズ時などに使われないデータを含んで足し算されちゃって挙動がおかしくなるかもしれない
	// 変なことが起きたときに調べる対象1
	///////////////////////////

	public class DataInterface
	{
		/// <summary>
		/// Shared master definitions; Achievements.Status reads its definition from here on every
		/// property access.
		/// </summary>
		public static MasterData masterData = new MasterData();

		/// <summary>
		/// Both uuid and account live in LocalSaveManager.core, so reads and writes here go
		/// straight to the saved data.
		/// </summary>
		public static string uuid { get { return LocalSaveManager.core.uuid; } set { LocalSaveManager.core.uuid = value; } }

		public static Account account { get { return LocalSaveManager.core.account; } }
		public static Int32 pid { get { return account.pid; } set { account.pid = value; } }

		public static GpsLocation currentGpsLocation
		{
			get
			{
				return app.system.location.LocationManager.currentGpsLocation;
			}
			set
			{
				app.system.location.LocationManager.currentGpsLocation = value;
			}
		}

		////////////////////////////////////////////// 地球よりでかい世界!! ///////////////////////////////////////////////////
		//
		// マイグレードをするようなデータはここから見えるまでのクラスには持ち込まない
		// クラスを加工するのは画面遷移の間くらいにする
		//
		////////////////////////////////////////////// 地球よりでかい世界!! ///////////////////////////////////////////////////

		public static app.data.drop.award.Manager dropAwardManager = null;
		public static app.data.treasure.award.Manager treasureAwardManger = null;

		public static List<Int32> comboBonus = new List<Int32>() { 1, 1, 1, 1, 1, 1 };

		public static ReactiveProperty<PadPlayerInfo> playerInfo = null;
		public static ReactiveProperty<GpsLocation> locationInfo = null;

		public static LocalDrops localDrops
		{
			get
			{
				return LocalSaveManager.cache.localDrops;
			}
			set
			{
				LocalSaveManager.cache.localDrops = value;
				// The drops value is re-sent unchanged so that subscribers to drops re-evaluate
				// after the local cache changes; this needs init to have run.
				drops.SetValueAndForceNotify(drops.Value);
			}
		}

		/// <summary>
		/// Creates every stream. Calling it again replaces them, so subscriptions made on the
		/// earlier instances stop receiving values.
		/// </summary>
		public static void init()
		{
			playerInfo = new ReactiveProperty<PadPlayerInfo>();
			locationInfo = new ReactiveProperty<GpsLocation>();
			todaysActivityInfo = new ReactiveProperty<TodaysActivityInfo>(new TodaysActivityInfo());
			neighbors = new ReactiveProperty<Neighbors>(new Neighbors());
			treasures = new ReactiveProperty<Treasures>(new Treasures());
			drops = new ReactiveProperty<Drops>(new Drops());
			mails = new ReactiveProperty<Mails>(new Mails());
			infomationAndScrollMessage = new ReactiveProperty<InfomationAndScrollMessage>(new InfomationAndScrollMessage());
			optionSettings = new ReactiveProperty<OptionSettings>(new OptionSettings());
			prevSearchTime = new ReactiveProperty<DateTime>();
			getTreasurePoints = new GetTreasurePoints();
		}

		public static void update()
		{
			if (treasureAwardManger != null)
			{
				treasureAwardManger.update();
			}
		}

		public static ReactiveProperty<TodaysActivityInfo> todaysActivityInfo;
		public static ReactiveProperty<Neighbors> neighbors;
		public static ReactiveProperty<Treasures> treasures;
		public static ReactiveProperty<Drops> drops;
		public static ReactiveProperty<Mails> mails;
		public static ReactiveProperty<InfomationAndScrollMessage> infomationAndScrollMessage;
		public static ReactiveProperty<OptionSettings> optionSettings;

		public static ReactiveProperty<DateTime> prevSearchTime;

		public static Achievements achievements = null;

		public static MonsterCollection monsterCollection = null;                           // モンスター図鑑
		public static MonsterBox monsterBox = null;                                         // ver 2.0.0  効果モンスター保存場所

		public static Constance constance = new Constance();    // ver 2.1.1 対応  サーバから受け取った動的変更が可能な定数(あらかじめ決められたデフォルト値は持っている)


		public static Flags flags
		{
			get
			{
				return LocalSaveManager.cache.flags;
			}
		}

		public static Search search
		{
			get
			{
				return LocalSaveManager.cache.search;
			}
		}

		///////////////////////////////////////////////
		//選出バグ対応時に実装した判定ロジック
		//最初はRuntimeDataだけど移住した
		///////////////////////////////////////////////
		public static bool データ修復ボタン表示
		{
			get
			{
				// Any exception while reading the settings or checking the download cache yields
				// false.
				try
				{
					var settings = DataInterface.setting.prpad.settings;
					// The button shows only when some setting has key データ修復 with value "true" and
					// DownloadCache reports an existing cache.
					bool flag = settings.Where(a => a.key == "データ修復" && a.value == "true").Count() != 0 ? true : false;
					var dl = DownloadCache.isExist();
					return flag && dl;
				}
				catch
				{
					return false;
				}
			}
		}

		//+++++ ver 2.0.0 各種ターゲットモンスターはsearch配下にまとめてsaveする  +++++
		// ヘラクロス、ネバーランドの危機、鍵かっこーど

		// 大事に扱うフィールド以外はこっち使う
		public static List<Target> monsterTargets
		{
			get
			{
				var result = search.monsterTargets;
				if (result == null)
				{
					// This fresh empty list is not stored, so items added to it are lost; assign
					// through the setter to persist a list.
					result = new List<Target>();
				}
				return result;
			}

			set
			{
				if (value == null)
				{
					// Null is stored as an empty list, so search never holds null here.
					value = new List<Target>();
				}
				search.monsterTargets = value;
			}
		}

		// ヘラクロス、ネバーランドの危機、鍵かっこーど


		//+++++ ver 2.0.0  効果モンスターボックスの実装 +++++
		//　モンスターが更新されたときに押される
		public static void onSetMonsterBox(List<Monster> monsters)
		{
			Debug.Log("TODO ver 2.0.0");
		}

		// モンスター単体を追加したときに走る
		public static void onAddMonsterBox(Monster monster)
		{
			Debug.Log("TODO ver 2.0.0");
		}


		// 歩きスマホを防止するためのロジックが入っている場所を、GpsLocationではなくここに持ってきて、
		// 必要に応じデバイスから来た値、前の値を変更するようにして、他のロジックには影響を及ぼさないようにした。
		public static GpsLocation lastLocation
		{ 
			get
			{
				return LocalSaveManager.cache.lastLocation;
			}

			set
			{
				LocalSaveManager.cache.lastLocation = value;
			}
		}

		// 歩いているけどサーバに送る値上は少し前の場所にしていたい場合に使っている場所だよ
		public static GpsLocation stableLocation
		{
			get
			{
				// While a GPS search is running, the saved last location is used instead of the
				// live reading.
				if (app.system.location.LocationManager.isSearchingGps)
				{
					return lastLocation;
				}
				else
				{
					return currentGpsLocation;
				}
			}
		}

		public static string geo
		{ 
			get
			{
				var location = stableLocation;
				var latitude = location.latitude;
				var longitude = location.longitude;
				Debug.Log("longitude, longitude:" + longitude + "," + latitude);
				int precision = Define.GeoHash.Precision;    // 小文字英数字で組み立てられるようなので、1文字は5bit、10文字で50bitに相当する。
				// Encodes the stable location, so during a GPS search the hash describes the last
				// saved position.
				string geoHash = Geohash.Encode(latitude, longitude, precision);
				Debug.Log("geoHash:" + geoHash);
				return geoHash;
			}
		}

		// ver 3.13 dl_list.json を利用するようにしたので、ベースURLをここから手に入れられるようにした
		public static string apiServer { get { return DataInterface.setting.pabase.api; } }

		public static ApiServerEnvironment apiServerEnvironment
		{
			get
			{
				// A new Production is created on every access.
				return new Production();
			}
		}

		public static DateTime ts_time = new DateTime();
		public static DateTime nus_time = new DateTime();

		public static int androidSdkVersion = 21;
		public static bool androidUnder4_4 = false;

		public static GetTreasurePoints getTreasurePoints = new GetTreasurePoints();
		

        public static class setting
		{
			/// <summary>
			/// Bootstrap settings: apiServer reads pabase.api, and データ修復ボタン表示 reads prpad.settings.
			/// </summary>
			public static bootstrap.prbase pabase = new bootstrap.prbase();
			public static bootstrap.prpad prpad = new bootstrap.prpad();
		}
	}

	public class DataManager : DataInterface
	{
		public static void onChangeTreasures(int stype)
		{
			var treasures = DataInterface.treasures.Value;

			// The count is changed in place on the current object, so a forced notify is needed
			// for subscribers to see it.
			treasures[stype] = treasures[stype] + 1;
			DataInterface.treasures.SetValueAndForceNotify(treasures);
		}

		public static void onChangeTreasures(Dictionary<string, int> tre)
		{
			var treasures = DataInterface.treasures.Value;
			if (tre.Count == 0)
			{
				// Both branches build a new Treasures, so the call replaces the whole set and
				// types absent from tre are not carried over from the old value.
				treasures = new Treasures();
			}
			else
			{
				treasures = new Treasures();
				foreach (var kvp in tre)
				{
					// Keys must be decimal type ids; Int32.Parse throws on any other key before
					// the stream is updated.
					int i = Int32.Parse(kvp.Key);
					int pcs = kvp.Value;
					treasures[i] = pcs;
				}
			}
			DataInterface.treasures.SetValueAndForceNotify(treasures);
		}

		public static void bindLocalSaveData()
		{
			// The saved settings are pushed before subscribing. A UniRx ReactiveProperty hands its
			// current value to a new subscriber at once, so App.OnChangeOptionSettings runs
			// immediately with them, and every later change is written back to the cache.
			DataInterface.optionSettings.SetValueAndForceNotify(LocalSaveManager.cache.optionSettings);
			DataInterface.optionSettings.Subscribe(optionSettings =>
			{
				Debug.Assert(optionSettings != null);
				if (optionSettings != null)
				{
					App.OnChangeOptionSettings(optionSettings);
					LocalSaveManager.cache.optionSettings = optionSettings;
				}
			});

			// Only movingDistance is restored from the cache, and the subscription writes it back
			// on each change.
			var todaysActivityInfo = new TodaysActivityInfo();
			todaysActivityInfo.movingDistance = LocalSaveManager.cache.movingDistance;
			DataInterface.todaysActivityInfo.SetValueAndForceNotify(todaysActivityInfo);
			DataInterface.todaysActivityInfo.Subscribe(todaysActivityInfo =>
			{
				Debug.Assert(todaysActivityInfo != null);
				if (todaysActivityInfo != null)
				{
					LocalSaveManager.cache.movingDistance = todaysActivityInfo.movingDistance;
				}
			});
		}


	}

	//+++++ ver 3.3.1 ドロップが錯綜していたため完全にUI用にリファクタリング開始  +++++
	// ver 3.8.1 drop用
	[System.Serializable]
	public class Drops : BinaryDeserializableDictionary<Drop.Type, Int32>
	{
		//+++++ ver 2.8 スペシャルギフトにて上限値が99まで対応になったので比較対象を定数に変更 +++++
		public const int DROP_MAX = 99;		// ドロップは99までしか持てない

		// ファクトリメソッド
		public static Drops create(List<int> list)
		{
			var drops = new Drops();
			drops.setup(list);
			return drops;
		} 

		public void setup(List<int> list)
		{
			// List index i adds to the count of Drop.Type value i + 1, on top of the existing
			// counts: [2, 0, 5] adds 2 to type 1, 0 to type 2 and 5 to type 3.
			for (var index = 0; index < list.Count; index++)
			{
				var value = this[(Drop.Type)(index + 1)];
				this[(Drop.Type)(index + 1)] = value + list[index];
			}
		}

		public Int32 totalCount
		{
			get
			{
				var result = 0;
				// Sums every type's count except None.
				var values = (Drop.Type[])Enum.GetValues(typeof(Drop.Type));
				foreach (var value in values)
				{
					if (value == Drop.Type.None)
					{
						continue;
					}
					result += this[value];
				}
				return result;
			}
		}

		public Int32 red
		{
			get
			{
				return this[Drop.Type.Red];
			}
			set
			{
				this[Drop.Type.Red] = value;
			}
		}

		public Int32 blue
		{
			get
			{
				return this[Drop.Type.Blue];
			}
			set
			{
				this[Drop.Type.Blue] = value;
			}
		}

		public Int32 green
		{
			get
			{
				return this[Drop.Type.Green];
			}
			set
			{
				this[Drop.Type.Green] = value;
			}
		}

		public Int32 yellow
		{
			get
			{
				return this[Drop.Type.Yellow];
			}
			set
			{
				this[Drop.Type.Yellow] = value;
			}
		}

		public Int32 purple
		{
			get
			{
				return this[Drop.Type.Purple];
			}
			set
			{
				this[Drop.Type.Purple] = value;
			}
		}

		public Int32 rainbow
		{
			get
			{
				return this[Drop.Type.Rainbow];
			}
			set
			{
				this[Drop.Type.Rainbow] = value;
			}
		}

		public override string ToString()
		{
			var result = String.Empty;
			foreach (var value in (Drop.Type[])Enum.GetValues(typeof(Drop.Type)))
			{
				if (value == Drop.Type.None)
				{
					continue;
				}
				result += this[value].ToString();
				result += ",";
			}
			// Counts are joined with commas in enum order and the trailing comma is cut, so counts
			// 3, 0 and 1 become "3,0,1".
			result = result.Substring(0, result.LastIndexOf(","));
			return result;
		}

		public Boolean isAllGraterThanZero
		{
			get
			{
				foreach (var value in (Drop.Type[])Enum.GetValues(typeof(Drop.Type)))
				{
					if (value == Drop.Type.None)
					{
						continue;
					}
					// Only a negative count fails; zero counts pass.
					if (this[value] < 0)
					{
						return false;
					}
				}
				return true;
			}
		}

		public static Drops operator+(Drops l, Drops r)
		{
			var result = new Drops();
			foreach (var value in (Drop.Type[])Enum.GetValues(typeof(Drop.Type)))
			{
				if (value == Drop.Type.None)
				{
					continue;
				}
				var ret = 0;
				// A null operand counts as all zeros. The result is always a new Drops, and None
				// is never set in it.
				if (l != null)
				{
					ret += l[value];
				}
				if (r != null)
				{
					ret += r[value];
				}
				result[value] = ret;
			}
			return result;
		}

		public static Drops operator-(Drops l, Drops r)
		{
			var result = new Drops();
			foreach (var value in (Drop.Type[])Enum.GetValues(typeof(Drop.Type)))
			{
				if (value == Drop.Type.None)
				{
					continue;
				}

				var ret = 0;
				if (l != null)
				{
					ret += l[value];
				}
				if (r != null)
				{
					// Results can go negative; isAllGraterThanZero reports that case.
					ret -= r[value];
				}
				result[value] = ret;
			}
			return result;
		}
	}


	// 端末保存用(以前存在したが mono じゃなくしてpreload()するように減らした、
	// 12/17現在、ver 3.7 よって不要となり消してよいとのことだが、消せば　TotalDrop 関連でエラーがおきるので
	// 下手に触らないのが得策です
	[System.Serializable]
	public class LocalDrops : Drops
	{
		//ヘラドラ対策でドロップを貰った順序を保存しておく
		public string order = string.Empty;

		public void add(Drop.Type type)
		{
			// Appends the enum value minus one as decimal digits, so a type with value 3 appends
			// "2"; the count for that type also rises by one.
			order += (int)type - 1;
			this[type]++;
		}

		public override string ToString()
		{
			// Returns the arrival order, not the counts that Drops.ToString formats.
			return order;
		}

		public void comboEnd()
		{
			// A comma marks the end of one combo in the order string.
			order += ",";
		}

		public void comboEnd(HashSet<Drop.Type> bonus)
		{
			// Bonus drops raise counts but are not written to the order string; the combo
			// separator is appended after them.
			foreach (var dropType in bonus)
			{
				comboBonus(dropType);
			}
			comboEnd();
		}

		public void comboBonus(Drop.Type dropType)
		{
			this[dropType]++;
		}
	}
}
