/*
 * Asks the server to replace the nearby-user list for the player in ApiUtility.pid; the only
 * parameter is "&pid=…". The response gives the new users and the next time a search is allowed.
 * check makes users an empty list rather than null when the server omits it.
 */
using System.Collections.Generic;

namespace app.web.api
{
		/// <summary>
		/// ちかくの人サーチ: ちかくの人を入れ替える
		/// </summary>
		public class pr_near_user_search : SignaturedApi<pr_near_user_search.Response>
		{
				public static pr_near_user_search create(){
						var instance = Api.create<pr_near_user_search>();
						instance.setup<Response>(new Request
						{
								pid = ApiUtility.pid,
						});
						return instance;
				}

				public class Request : GetRequest
				{
						public int pid;

						public override int apiId { get{ return 11; } }
						public override string actionName { get{ return "pr_near_user_search"; } }
						public override string toParameters()
						{
								string p = string.Empty;
								p += "&";p += "pid=" + pid;
								return p;
						}
				}

				public class Response : Api.Response
				{
						public string nus_time;					// String 次にちかくの人サーチできる時刻
						public List<User> users;				// Array

						public override void check()
						{
								if(users == null) users = new List<User>();
						}
				}
		}
}
