/*
 * Builds the signed GET request for pr_download_card_data (API id 17) with the current pid. Each
 * card in the response is a list of integers read by position.
 */
using System.Collections.Generic;

namespace app.web.api
{
		public class pr_download_card_data : SignaturedApi<pr_download_card_data.Response>
		{
				public static pr_download_card_data create(){
						var instance = Api.create<pr_download_card_data>();
						instance.setup<Response>(new Request
						{
								pid = ApiUtility.pid,
						});
						return instance;
				}

				public class Request : GetRequest
				{
						public int pid;

						public override int apiId { get{ return 17; } }
						public override string actionName { get{ return "pr_download_card_data"; } }
						public override string toParameters()
						{
								string p = string.Empty;
								p += "&";p += "pid=" + pid;
								return p;
						}
				}

				public class Response : Api.Response
				{
						public int v;					// Int
						public List<Parameters> cards;					// Array

						/// <summary>
						/// This method is empty, so cards stays null if the response has none.
						/// </summary>
						public override void check()
						{
						}

						// [c, a, l, p, m, sid]
						public class Parameters : List<int>
						{
								/// <summary>
								/// Reads positions 0 and 1; a card with fewer than two values
								/// throws ArgumentOutOfRangeException.
								/// </summary>
								public int levelMax {get{return this[0];}}
								public int arousalMax {get{return this[1];}}
						}
				}
		}
}
