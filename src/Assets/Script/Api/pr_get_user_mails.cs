/*
 * Lists the mail headers of the player held in ApiUtility.pid, so create takes no arguments and
 * the query carries only "&pid=…". check turns an absent mails map into an empty one, keyed by
 * mail id in string form.
 */
using System.Collections.Generic;

namespace app.web.api
{
		/// <summary>
		/// メール一覧取得
		/// </summary>
		public class pr_get_user_mails : SignaturedApi<pr_get_user_mails.Response>
		{
				public static pr_get_user_mails create(){
						var instance = Api.create<pr_get_user_mails>();
						instance.setup<Response>(new Request
						{
								pid = ApiUtility.pid,
						});
						return instance;
				}

				public class Request : GetRequest
				{
						public int pid;

						public override int apiId { get{ return 7; } }
						public override string actionName { get{ return "pr_get_user_mails"; } }
						public override string toParameters()
						{
								string p = string.Empty;
								p += "&";p += "pid=" + pid;
								return p;
						}
				}

				public class Response : Api.Response
				{
						public Dictionary<string, app.data.MailHeader> mails;		// mid => ヘッダー

						public override void check()
						{
								if(mails == null) mails = new Dictionary<string, app.data.MailHeader>();
						}
				}
		}
}
