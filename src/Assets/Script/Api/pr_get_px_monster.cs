/*
 * Builds the request that redeems a scanned code for a monster for the given player. create fills
 * a Request whose toParameters yields a query such as "&pid=5&code=abc". The Response's check
 * replaces a missing achievement list with an empty one, so callers can iterate gaas without a
 * null check.
 */
using System.Collections.Generic;

namespace app.web.api
{
		/// <summary>
		/// パズドラクロスモンスター取得: 読み込んだコードでモンスターを得る
		/// </summary>
		public class pr_get_px_monster : SignaturedApi<pr_get_px_monster.Response>
		{
				public static pr_get_px_monster create( int pid, string code ){
						var instance = Api.create<pr_get_px_monster>();
						instance.setup<Response>(new Request
						{
								pid = pid,
								code = code,
						});
						return instance;
				}

				public class Request : GetRequest
				{
						public int pid;
						public string code;

						public override int apiId { get{ return 27; } }
						public override string actionName { get{ return "pr_get_px_monster"; } }
						public override string toParameters()
						{
								string p = string.Empty;
								p += "&";p += "pid=" + pid;
								p += "&";p += "code=" + code;
								return p;
						}
				}

				public class Response : Api.Response
				{
						public pr_get_monster.Response.Monster mon;		// 図鑑に加わったモンスター (上限ならnull)
						public int mid;									// Int コードのモンスターID
						public List<int> gaas;					// IntArray 達成したアチーブメントID

						public override void check()
						{
								if(gaas == null) gaas = new List<int>();
						}
				}
		}
}
