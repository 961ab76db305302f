/*
 * Models map treasures and the rule for showing them. Each TreasurePoint has a map id, stamp type,
 * geohash, position and time window. マップ上に表示する shows a point only if it is not yet taken this
 * period, lies within its window at Framework.clientTime, and has at least one award with a
 * matching taid. TreasurePointID wraps the map id so taken treasures fit in a HashSet, which
 * GetTreasurePoints fills from the player data's gtre list. The subclasses add beacon ids for
 * beacon treasures and otherwise only mark the kind of point.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace app.data
{
	/// <summary>
	/// トレジャーポイントを一意に表すID (マップID)
	/// </summary>
	public struct TreasurePointID : IEquatable<TreasurePointID>
	{
		public readonly string map_id;

		public TreasurePointID( string map_id )
		{
			this.map_id = map_id;
		}

		public bool Equals( TreasurePointID other )
		{
			// Equality is by the map_id string alone, so ids built separately from the same map_id
			// match, and two null map_ids are equal.
			return map_id == other.map_id;
		}

		public override bool Equals( object obj )
		{
			return obj is TreasurePointID && Equals( (TreasurePointID)obj );
		}

		public override int GetHashCode()
		{
			// A null map_id hashes to 0, which agrees with Equals treating two nulls as equal.
			return map_id == null ? 0 : map_id.GetHashCode();
		}

		public override string ToString()
		{
			return map_id;
		}
	}

	/// <summary>
	/// マップ上のトレジャー
	/// </summary>
	public class TreasurePoint
	{
		public string map_id;
		public int stampType;		// スタンプタイプ(=トレジャー報酬のtaid)
		public string geo;			// 位置(ジオハッシュ)
		/// <summary>
		/// With the default MinValue and MaxValue, a point is open at once and never expires unless
		/// the window is set.
		/// </summary>
		public DateTime begin = DateTime.MinValue;	// 出現開始
		public DateTime finish = DateTime.MaxValue;	// 出現終了

		public double longitude;	// 経度
		public double latitude;		// 緯度

		public bool isGet = false;	// 取得した(取得通信中を含む)

		public TreasurePointID treasurePointID { get { return new TreasurePointID( map_id ); } }

		// 出現開始時刻を過ぎているか
		public bool isOpen { get { return begin <= Framework.clientTime; } }

		// 出現終了時刻を過ぎたか
		public bool isExpirated { get { return finish <= Framework.clientTime; } }

		// スケジュール期限内
		bool スケジュール期限内 { get { return isOpen && !isExpirated; } }

		// 今期すでに取得したトレジャーか
		bool 既に取得済み { get { return DataInterface.getTreasurePoints.Contains( treasurePointID ); } }

		// ビンゴや多機能トレジャーは報酬が無くても出現できてしまうので報酬マスタで確認する
		bool 報酬マスタに記載がない
		{
			get
			{
				var awards = DataInterface.masterData.treasureAwardMaster;
				// When no award master data is loaded, every point counts as unlisted and is
				// therefore hidden.
				if( awards == null ) return true;
				return awards.Where( award => award.taid == stampType ).Count() == 0;
			}
		}

		public bool マップ上に表示する()
		{
			if( 既に取得済み || !スケジュール期限内 || 報酬マスタに記載がない )
			{
				return false;
			}
			return true;
		}
	}

	/// <summary>
	/// 今期の通常トレジャー
	/// </summary>
	public class CurrentNormalTreasurePoint : TreasurePoint
	{
	}

	/// <summary>
	/// 次期の通常トレジャー (beginから出現する)
	/// </summary>
	public class NextNormalTreasurePoint : TreasurePoint
	{
	}

	/// <summary>
	/// イベントトレジャー (サーチしなくても正体がわかる)
	/// </summary>
	public class EventTreasurePoint : TreasurePoint
	{
	}

	/// <summary>
	/// イベントビーコントレジャー (ビーコンの近くで取得できる)
	/// </summary>
	public class EventBeaconTreasurePoint : EventTreasurePoint
	{
		public class BeaconId
		{
			public string buuid;
			public string major;
			public string minor;
		}

		public string name;
		public List<BeaconId> beaconIds = new List<BeaconId>();

		// オプションの "buuid|major|minor" を並べたものから取り出す
		public void setupBeaconId( string[] beaconOpts )
		{
			// Clearing first means each call replaces the beacon list instead of appending to it.
			beaconIds.Clear();
			foreach( var opt in beaconOpts )
			{
				// Each option splits on "|": "u|1|2" gives buuid u, major 1 and minor 2, while "u"
				// alone gets an empty major and minor. Any parts after the third are ignored.
				var args = opt.Split( new string[]{ "|" }, StringSplitOptions.None );
				beaconIds.Add( new BeaconId {
					buuid = args[0],
					major = args.Length > 1 ? args[1] : string.Empty,
					minor = args.Length > 2 ? args[2] : string.Empty,
				} );
			}
		}
	}

	/// <summary>
	/// パズドラクロス連動QRトレジャー
	/// </summary>
	public class PxTreasurePoint : EventTreasurePoint
	{
	}

	public class TreasurePoints : List<TreasurePoint>
	{
	}

	/// <summary>
	/// 今期取得済みのトレジャー
	/// </summary>
	public class GetTreasurePoints : HashSet<TreasurePointID>
	{
		public static GetTreasurePoints create( app.web.api.pr_get_player_data.Response response )
		{
			var result = new GetTreasurePoints();
			// toResponse runs check, which replaces a missing gtre with an empty list, so a
			// processed response iterates without a null check. Duplicate map ids collapse into
			// one set entry.
			foreach( var map_id in response.gtre )
			{
				result.Add( new TreasurePointID( map_id ) );
			}
			return result;
		}
	}
}
