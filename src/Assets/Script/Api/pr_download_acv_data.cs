/*
 * Builds the signed GET request for pr_download_acv_data (API id 28) with the current pid, and
 * defines the achievement list that the response carries.
 */
using System.Collections.Generic;

namespace app.web.api
{
		public class pr_download_acv_data : SignaturedApi<pr_download_acv_data.Response>
		{
				public static pr_download_acv_data create(){
						var instance = Api.create<pr_download_acv_data>();
						instance.setup<Response>(new Request
						{
								pid = ApiUtility.pid,
						});
						return instance;
				}

				public class Request : GetRequest
				{
						public int pid;

						public override int apiId { get{ return 28; } }
						public override string actionName { get{ return "pr_download_acv_data"; } }
						public override string toParameters()
						{
								string p = string.Empty;
								p += "&";p += "pid=" + pid;
								return p;
						}
				}

				public class Response : Api.Response
				{
						public List<Achievement> mb;					// Array

						/// <summary>
						/// Replaces a null mb with an empty list, then runs each Achievement's own
						/// check. Afterwards the list and each element's rel_id_list are non-null.
						/// </summary>
						public override void check()
						{
								if(mb == null) mb = new List<Achievement>();
								foreach(Achievement e in mb) e.check();
						}

						public class Achievement
			      {
								public int id;					// Int
								public string title;					// String
								public int seq;					// Int
								public string cond;					// String
								public int cond_max;					// Int
								public string awd_txt;					// String
								public string acv_txt;					// String
								public List<int> rel_id_list;					// IntArray
								/// <summary>
								/// The dates stay as raw strings; nothing here parses them.
								/// </summary>
								public string begin_at;					// String
								public string finish_at;					// String
								public int reset_flg;					// Int

								public void check()
								{
										if(rel_id_list == null) rel_id_list = new List<int>();
								}
						}
				}
		}
}
