/*
 * Sends pid, the target upid (a string, unlike pid) and the use flag, as in "&pid=5&upid=9&use=1",
 * and reads back the helper's expiry. Response has no check, so ult stays exactly as mapped from
 * the JSON.
 */
namespace app.web.api
{
		/// <summary>
		/// ちかくの人助っ人設定: use=1 助っ人にする, use=0 解除 (一覧から消える)
		/// </summary>
		public class pr_using_near_user : SignaturedApi<pr_using_near_user.Response>
		{
				public static pr_using_near_user create( int pid, string upid, int use ){
						var instance = Api.create<pr_using_near_user>();
						instance.setup<Response>(new Request
						{
								pid = pid,
								upid = upid,
								use = use,
						});
						return instance;
				}

				public class Request : GetRequest
				{
						public int pid;
						public string upid;
						public int use;

						public override int apiId { get{ return 12; } }
						public override string actionName { get{ return "pr_using_near_user"; } }
						public override string toParameters()
						{
								string p = string.Empty;
								p += "&";p += "pid=" + pid;
								p += "&";p += "upid=" + upid;
								p += "&";p += "use=" + use;
								return p;
						}
				}

				public class Response : Api.Response
				{
						public string ult;					// String 助っ人の期限 (解除時は空)
				}
		}
}
