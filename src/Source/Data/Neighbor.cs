using System.Collections.Generic;
using briteren.framework.localsave;
using app.web.api;
using System.Linq;
using System;

namespace app.data
{
	public class Neighbor
	{
		public int pid;
		public string name;
		public int rank;
		public int attribute;
		public int crowns;
		public PlayerLeaderInfo leader;
		public bool used;
		public DateTime? usedExpiration;

		public static Neighbor create( User user )
		{
			var result = new Neighbor();
			result.pid = user.pid;
			result.name = user.name;
			result.rank = user.lv;
			result.attribute = user.camp;
			result.crowns = user.crown;
			result.leader = PlayerLeaderInfo.create( user.lc );
			result.used = ( user.used == 1 );
			if( !string.IsNullOrEmpty( user.ult ) ) result.usedExpiration = user.ult.ToDateTime();
			return result;
		}

		public bool isExpirated
		{
			get
			{
				if( this.used && usedExpiration != null && usedExpiration < Framework.clientTime ) return true;
				return	false;
			}
		}
	}

	/// <summary>
	/// 通信時、指定位置から半径に存在するユーザー、またはマネージャー側で追加したユーザーを管理します
	/// </summary>
	public class Neighbors : List<Neighbor>
	{
		public static int Max = 10;
		public static int UseMax = 5;

		public static Neighbors create( List<User> users )
		{
			#if true	// マルチスレッドでnullが入ってた対策
			if( users == null ) users = new List<User>();
			#endif

			var instance = new Neighbors();
			foreach( var user in users )
			{
				var neighbor = Neighbor.create( user );
				instance.Add( neighbor );
			}
			return instance;
		}

		public bool	update()
		{
			bool	isUpdated = false ;
			var removeList = new List<Neighbor>();
			foreach( var neihbor in this )
			{
				if( neihbor.isExpirated )
				{
					removeList.Add( neihbor );
					isUpdated = true ;
				}
			}
			foreach( var n in removeList )
			{
				Remove( n );
			}
			return	isUpdated ;
		}

		public List<Neighbor> enables()
		{
			return this.Where(a => !a.isExpirated).ToList();
		}

		public int count
		{
			get
			{
				return enables().Count();
			}
		}

		public int usedCount
		{
			get
			{
				return enables().Where(a => a.used).Count();
			}
		}
	}
}
