/*
 * Claims the items attached to one mail, identified by mid, for player pid. The query has the same
 * shape as the plain mail fetch, such as "&pid=5&mid=12", and differs only in its API id and
 * action name. Response defines no check, so drop and daward are not replaced with empty lists.
 */
using System.Collections.Generic;

namespace app.web.api
{
		/// <summary>
		/// メール添付アイテム取得
		/// </summary>
		public class pr_get_user_mail_item : SignaturedApi<pr_get_user_mail_item.Response>
		{
				public static pr_get_user_mail_item create( int pid, int mid ){
						var instance = Api.create<pr_get_user_mail_item>();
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

						public override int apiId { get{ return 10; } }
						public override string actionName { get{ return "pr_get_user_mail_item"; } }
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
						public List<int> drop;					// IntArray 受け取り後の所持ドロップ
						public List<int> daward;				// IntArray 交換済みドロップ報酬ID (報酬を受け取ったとき)
				}
		}
}
