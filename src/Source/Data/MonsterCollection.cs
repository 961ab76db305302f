/*
 * Tracks how many of each monster the player holds, with one Status for every id from 1 up to the
 * highest monster id in the master data.
 */
using System.Collections.Generic;
using System.Linq;

namespace app.data
{
	public class MonsterCollection
	{
		public static int possessionMax { get { return DataInterface.constance.モンスター図鑑最大所持数; } }

		public class Status
		{
			public Monster モンスター
			{
				get
				{
					if (DataInterface.masterData.monsters.ContainsKey(モンスターID))
					{
						return DataInterface.masterData.monsters[モンスターID];
					}
					else
					{
						return null;
					}
				}
			}
			public int モンスターID;
			public int 個数;
		}
		
		Dictionary<int, Status> _ = new Dictionary<int, Status>();
		
		public MonsterCollection()
		{
			// Ids missing from the master still get an entry, and that entry's モンスター returns null.
			// monsterMaxId is evaluated again on each iteration.
			for (int i = 1; i <= monsterMaxId(); i++)
			{
				_[i] = new Status { モンスターID = i, 個数 = 0 };
			}
		}

		public static int monsterMaxId()
		{
			// Max throws on an empty monster table, so the master must be loaded before a
			// collection is built.
			return DataInterface.masterData.monsters.Select( kvp => kvp.Value ).Max( monster => monster.モンスターID );
		}

		public void add(int mid, int count = 1)
		{
			// Throws for ids outside 1 to the maximum, because only those entries are created.
			_[mid].個数 += count;
		}

		public List<Status> toList()
		{
			return _.Select( kvp => kvp.Value ).ToList() ;
		}

		public Status this[int mid]
		{
			get
			{
				return _[mid];
			}
		}
	}
}
