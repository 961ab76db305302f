/*
 * Fetches the body of one mail, identified by mid, for player pid; toParameters gives a query such
 * as "&pid=5&mid=12". Response has no check override of its own, so body is whatever the JSON
 * mapping produced.
 */
namespace app.web.api
{
		/// <summary>
		/// メール取得: 本文 (既読になる)
		/// </summary>
		public class pr_get_user_mail : SignaturedApi<pr_get_user_mail.Response>
		{
				public static pr_get_user_mail create( int pid, int mid ){
						var instance = Api.create<pr_get_user_mail>();
						instance.setup<Response>(new Request
						{
								pid = pid,
								mid = mid,
						});
						return instance;
				}

				public class Request : GetRequest
				{
						public int pid;
						public int mid;

						public override int apiId { get{ return 8; } }
						public override string actionName { get{ return "pr_get_user_mail"; } }
						public override string toParameters()
						{
								string p = string.Empty;
								p += "&";p += "pid=" + pid;
								p += "&";p += "mid=" + mid;
								return p;
						}
				}

				public class Response : Api.Response
				{
						public string body;					// String
				}
		}
}
