// Stand-in for the game's server: its master data, small but consistent
// (monsters = cards = leader ids, drop awards unlocked by achievements, treasure awards = stamp types on the map).
using System;
using System.Collections.Generic;
using System.Linq;

namespace GameServer
{
	public static class Master
	{
		public const int Version = 1;
		public const string Always = "200101000000";     // yyMMddHHmmss
		public const string Forever = "991231235959";

		public sealed class Monster { public int Id; public string Name; public int Attribute; public int Stars; public string Rarity; }
		public static readonly Monster[] Monsters =
		{
			new Monster { Id = 1, Name = "ティラ", Attribute = 0, Stars = 2, Rarity = "N" },
			new Monster { Id = 2, Name = "プレシィ", Attribute = 1, Stars = 2, Rarity = "N" },
			new Monster { Id = 3, Name = "ブラキィ", Attribute = 2, Stars = 2, Rarity = "N" },
			new Monster { Id = 4, Name = "ホノピィ", Attribute = 0, Stars = 3, Rarity = "R" },
			new Monster { Id = 5, Name = "ミズピィ", Attribute = 1, Stars = 3, Rarity = "R" },
			new Monster { Id = 6, Name = "クサピィ", Attribute = 2, Stars = 3, Rarity = "R" },
			new Monster { Id = 7, Name = "ヒカピィ", Attribute = 3, Stars = 4, Rarity = "R" },
			new Monster { Id = 8, Name = "ヤミピィ", Attribute = 4, Stars = 4, Rarity = "R" },
			new Monster { Id = 9, Name = "たまドラ", Attribute = 3, Stars = 4, Rarity = "SR" },
			new Monster { Id = 10, Name = "ゴルドラ", Attribute = 3, Stars = 5, Rarity = "SR" },
			new Monster { Id = 11, Name = "メタドラ", Attribute = 4, Stars = 5, Rarity = "SR" },
			new Monster { Id = 12, Name = "ヘラ", Attribute = 4, Stars = 6, Rarity = "SSR" },
		};

		// card index = monster id: [levelMax, arousalMax, 0, 0, 0, id]
		public static List<int[]> Cards()
		{
			var cards = new List<int[]> { new[] { 1, 0, 0, 0, 0, 0 } };
			foreach (var m in Monsters) cards.Add(new[] { 50 + m.Stars * 10, m.Stars + 3, 0, 0, 0, m.Id });
			return cards;
		}

		public enum AwardKind { Wallpaper, Dungeon, Monster }
		public sealed class DropAward { public int Daid; public AwardKind Kind; public int Seq; public bool Locked; public string Name; public int[] Drops; public string Begin = Always; public string Finish = Forever; }
		public static readonly DropAward[] DropAwards =
		{
			new DropAward { Daid = 1, Kind = AwardKind.Wallpaper, Seq = 1, Name = "壁紙 レーダー", Drops = new[] { 3, 3, 3, 0, 0, 0 } },
			new DropAward { Daid = 2, Kind = AwardKind.Wallpaper, Seq = 2, Name = "壁紙 ドラゴン", Drops = new[] { 0, 0, 5, 5, 5, 0 } },
			new DropAward { Daid = 3, Kind = AwardKind.Wallpaper, Seq = 3, Name = "壁紙 はじめてのサーチ", Locked = true, Drops = new[] { 1, 1, 1, 1, 1, 0 } },
			new DropAward { Daid = 11, Kind = AwardKind.Dungeon, Seq = 1, Name = "レーダーダンジョン", Drops = new[] { 5, 5, 5, 5, 5, 1 } },
			new DropAward { Daid = 12, Kind = AwardKind.Dungeon, Seq = 2, Name = "トレジャーダンジョン", Locked = true, Drops = new[] { 2, 2, 2, 2, 2, 1 } },
			new DropAward { Daid = 21, Kind = AwardKind.Monster, Seq = 1, Name = "たまドラ", Drops = new[] { 10, 0, 0, 0, 10, 1 } },
			new DropAward { Daid = 22, Kind = AwardKind.Monster, Seq = 2, Name = "ゴルドラ", Drops = new[] { 0, 10, 10, 10, 0, 2 } },
		};

		// the event runs until 04:00 eight days after the day the server stand-in started
		public static readonly string EventFinish = DateTime.Now.Date.AddDays(8).AddHours(4).ToString("yyMMddHHmmss", System.Globalization.CultureInfo.InvariantCulture);

		// taid = stamp type; eventType 0: normal, 1: event, 2: beacon, 3: PAD X code; treasures = stamps for the award
		public sealed class TreasureAward { public int Seq; public int ImageId; public int EventType; public int Taid; public int Treasures; public string Name; public string Begin = Always; public string Finish = Forever; public int Listup; }
		public static readonly TreasureAward[] TreasureAwards =
		{
			new TreasureAward { Seq = 1, ImageId = 1, EventType = 0, Taid = 1, Treasures = 3, Name = "ほのおの宝珠" },
			new TreasureAward { Seq = 2, ImageId = 2, EventType = 0, Taid = 2, Treasures = 5, Name = "みずの宝珠" },
			new TreasureAward { Seq = 3, ImageId = 3, EventType = 0, Taid = 3, Treasures = 10, Name = "きの宝珠" },
			new TreasureAward { Seq = 4, ImageId = 11, EventType = 1, Taid = 11, Treasures = 3, Name = "イベントの宝珠", Finish = EventFinish },
			new TreasureAward { Seq = 5, ImageId = 21, EventType = 2, Taid = 21, Treasures = 1, Name = "ビーコンの宝珠" },
			new TreasureAward { Seq = 6, ImageId = 31, EventType = 3, Taid = 31, Treasures = 1, Name = "パズドラクロス連動コード" },
		};
		public static int[] StampTypes(int eventType) { return TreasureAwards.Where(a => a.EventType == eventType).Select(a => a.Taid).ToArray(); }
		public static TreasureAward Treasure(int stype) { return TreasureAwards.FirstOrDefault(a => a.Taid == stype); }

		public const string BeaconUuid = "B9407F30-F5F8-466E-AFF9-25556B57FE6D";
		public static readonly string[] Beacons = { BeaconUuid };

		// cond: what counts (search, monster, treasure, exchange, helper); Unlocks: drop awards (daid) unlocked on completion
		public sealed class Achievement { public int Id; public string Title; public int Seq; public string Cond; public int Max; public string AwardText; public string Text; public int[] Requires = new int[0]; public int[] Unlocks = new int[0]; }
		public static readonly Achievement[] Achievements =
		{
			new Achievement { Id = 1, Title = "はじめてのサーチ", Seq = 1, Cond = "search", Max = 1, Text = "サーチを1回する", AwardText = "壁紙「はじめてのサーチ」", Unlocks = new[] { 3 } },
			new Achievement { Id = 2, Title = "サーチの達人", Seq = 2, Cond = "search", Max = 10, Text = "サーチを10回する", AwardText = "コンボボーナス", Requires = new[] { 1 } },
			new Achievement { Id = 3, Title = "モンスターコレクター", Seq = 3, Cond = "monster", Max = 3, Text = "モンスターを3体つかまえる", AwardText = "称号" },
			new Achievement { Id = 4, Title = "トレジャーハンター", Seq = 4, Cond = "treasure", Max = 3, Text = "トレジャーを3個とる", AwardText = "トレジャーダンジョン", Unlocks = new[] { 12 } },
			new Achievement { Id = 5, Title = "はじめての交換", Seq = 5, Cond = "exchange", Max = 1, Text = "ドロップを交換する", AwardText = "称号" },
			new Achievement { Id = 6, Title = "たすけあい", Seq = 6, Cond = "helper", Max = 1, Text = "ちかくの人を助っ人にする", AwardText = "称号" },
		};

		// the content files the game downloads in a batch (paths under the image host)
		public static List<string> ContentPaths()
		{
			var paths = new List<string> { "map/TresureAtlas.png", "monster/atlas_armordrop_001.png" };
			foreach (var a in DropAwards)
			{
				paths.Add("daid/" + a.Daid.ToString("D4") + ".png");
				if (a.Kind == AwardKind.Wallpaper) paths.Add("daid/" + a.Daid.ToString("D4") + "_p.png");
			}
			foreach (var t in TreasureAwards.Where(t => t.EventType == 2)) paths.Add("ebtre/" + t.Taid + ".png");
			return paths;
		}
	}
}
