/*
 * Builds the signed GET request for pr_delete_user_mail (API id 9) from pid, mid and all; the
 * response carries mcnt.
 */
namespace app.web.api
{
		public class pr_delete_user_mail : SignaturedApi<pr_delete_user_mail.Response>
		{
				public static pr_delete_user_mail create( int pid, int mid, int all ){
						var instance = Api.create<pr_delete_user_mail>();
						instance.setup<Response>(new Request
						{
								pid = pid,
								mid = mid,
								all = all,
						});
						return instance;
				}

				public class Request : GetRequest
				{
						public int pid;
						public int mid;
						public int all;

						public override int apiId { get{ return 9; } }
						public override string actionName { get{ return "pr_delete_user_mail"; } }
						public override string toParameters()
						{
								// pid 5, mid 12 and all 0 give "&pid=5&mid=12&all=0", with each
								// pair led by an ampersand.
								string p = string.Empty;
								p += "&";p += "pid=" + pid;
								p += "&";p += "mid=" + mid;
								p += "&";p += "all=" + all;
								return p;
						}
				}

				public class Response : Api.Response
				{
			    public int mcnt;		// Int
				}
		}
}
