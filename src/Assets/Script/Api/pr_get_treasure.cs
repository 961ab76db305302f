/*
 * Sends a stamp for one treasure point and returns the player's updated stamp counts. create
 * copies pid, map_id and the stamp type into a Request, and toParameters yields a query such as
 * "&pid=5&map_id=m1&stype=2".
 */
using System.Collections.Generic;

namespace app.web.api
{
		/// <summary>
		/// トレジャー取得: スタンプを押す
		/// </summary>
		public class pr_get_treasure : SignaturedApi<pr_get_treasure.Response>
		{
				public static pr_get_treasure create( int pid, string map_id, int stype ){
						var instance = Api.create<pr_get_treasure>();
						instance.setup<Response>(new Request
						{
								pid = pid,
								map_id = map_id,
								stype = stype,
						});
						return instance;
				}

				public class Request : GetRequest
				{
						public int pid;
						public string map_id;
						public int stype;

						public override int apiId { get{ return 6; } }
						public override string actionName { get{ return "pr_get_treasure"; } }
						public override string toParameters()
						{
								string p = string.Empty;
								p += "&";p += "pid=" + pid;
								p += "&";p += "map_id=" + map_id;
								p += "&";p += "stype=" + stype;
								return p;
						}
				}

				public class Response : Api.Response
				{
						public Dictionary<string, int> tre;		// スタンプタイプ => スタンプ数
						public int ga;									// Int 1:報酬獲得
						public string expired_at;				// String パズドラクロスコードの使用期限

						public override void check()
						{
								// A missing tre map becomes empty, so lookups by stamp type need
								// no null check.
								if(tre == null) tre = new Dictionary<string, int>();
						}
				}
		}
}
