// Stand-in for the game's server: one player's state, kept in memory.
using System;
using System.Collections.Generic;

namespace GameServer
{
	public sealed class Player
	{
		public int Pid;
		public string Ak;
		public string Sk;
		public string Name;
		public int Rank = 1;
		public int Crowns;
		public int Camp = 1;
		public long[] Leader = { 1, 1, 0, 0, 0 };           // [id, level, plus, 覚醒, 潜在覚醒]
		public int[] Drops = new int[6];                    // red, blue, green, yellow, purple, rainbow
		public Dictionary<int, int> Stamps = new Dictionary<int, int>();      // stamp type => stamps
		public HashSet<string> GotMapIds = new HashSet<string>();             // treasures taken (map_id holds the period)
		public HashSet<int> Exchanged = new HashSet<int>();                   // drop awards exchanged (daward)
		public HashSet<int> Unlocked = new HashSet<int>();                    // drop awards unlocked (daopids)
		public Dictionary<int, int> Achievements = new Dictionary<int, int>();   // achievement id => count
		public HashSet<int> Achieved = new HashSet<int>();
		public Dictionary<int, int> Monsters = new Dictionary<int, int>();    // monster id => count
		public int NextMonsterUid = 1;
		public HashSet<int> AppearedMonsters = new HashSet<int>();            // monsters a search showed, not caught yet
		public SortedDictionary<int, Mail> Mails = new SortedDictionary<int, Mail>();
		public int NextMailId = 1;
		public List<Neighbor> Neighbors = new List<Neighbor>();
		public List<PxCode> PxCodes = new List<PxCode>();
		public HashSet<string> UsedScanCodes = new HashSet<string>();
		public DateTime NextSearch;
		public DateTime NextNeighborSearch;
		public DateTime LastSearch;
		public string LastSearchSpot;                       // the search's geohash tiles, sorted and joined
		public string LastGeo;                              // one tile of the last search (neighbours are found there)
		public int SearchCount;
		public int NeighborSearchCount;
		public double Distance;                             // metres between search spots, today
		public DateTime DistanceDay;
		public double LastLatitude = double.NaN, LastLongitude = double.NaN;

		public sealed class Mail
		{
			public int Mid;
			public string Subject;
			public string Body;
			public string Date;                             // yyMMddHHmmss
			public int Type;                                // 0: topics, 1: data, 2: present
			public int Offered;                             // 0: unread, 1: read, 2: attachment received
			public int[] Drops;
			public int AwardId;
		}

		public sealed class Neighbor
		{
			public int Pid;
			public string Name;
			public int Rank;
			public int Camp;
			public int Crowns;
			public long[] Leader;
			public bool Used;
			public string UsedLimit = string.Empty;         // yyMMddHHmmss
		}

		public sealed class PxCode
		{
			public int StampType;
			public string Code;
			public DateTime Got;
			public DateTime Expires;
		}
	}
}
