/*
 * Sends the surrounding geohashes and the ntdrops string for player pid, and receives the drop
 * counts and monster ids that appear there, plus the next time a search is allowed. geos and
 * ntdrops are appended verbatim, as in "&pid=5&geos=g1&ntdrops=n1", so callers must format them as
 * the server expects. check makes drop and apmon empty lists when they are absent.
 */
using System.Collections.Generic;

namespace app.web.api
{
		/// <summary>
		/// サーチ: 周辺のジオハッシュを送り、出現するドロップとモンスターを受け取る
		/// </summary>
		public class pr_treasure_search : SignaturedApi<pr_treasure_search.Response>
		{
				public static pr_treasure_search create( int pid, string geos, string ntdrops ){
						var instance = Api.create<pr_treasure_search>();
						instance.setup<Response>(new Request
						{
								pid = pid,
								geos = geos,
								ntdrops = ntdrops,
						});
						return instance;
				}

				public class Request : GetRequest
				{
						public int pid;
						public string geos;
						public string ntdrops;

						public override int apiId { get{ return 3; } }
						public override string actionName { get{ return "pr_treasure_search"; } }
						public override string toParameters()
						{
								string p = string.Empty;
								p += "&";p += "pid=" + pid;
								p += "&";p += "geos=" + geos;
								p += "&";p += "ntdrops=" + ntdrops;
								return p;
						}
				}

				public class Response : Api.Response
				{
						public List<int> drop;					// IntArray 出現ドロップ数 (赤,青,緑,黄,紫,虹)
						public int ap;									// Int 1:同位置サーチ許可
						public List<int> apmon;					// IntArray 出現モンスターID
						public string ts_time;					// String 次にサーチできる時刻

						public override void check()
						{
								if(drop == null) drop = new List<int>();
								if(apmon == null) apmon = new List<int>();
						}
				}
		}
}
