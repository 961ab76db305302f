/*
 * Builds the signed GET request for pr_download_beacon_data (API id 22) with the current pid; the
 * response is a list of beacon strings.
 */
using System.Collections.Generic;

namespace app.web.api
{
		public class pr_download_beacon_data : SignaturedApi<pr_download_beacon_data.Response>
		{
				public static pr_download_beacon_data create(){
						var instance = Api.create<pr_download_beacon_data>();
						instance.setup<Response>(new Request
						{
								pid = ApiUtility.pid,
						});
						return instance;
				}

				public class Request : GetRequest
				{
						public int pid;

						public override int apiId { get{ return 22; } }
						public override string actionName { get{ return "pr_download_beacon_data"; } }
						public override string toParameters()
						{
								string p = string.Empty;
								p += "&";p += "pid=" + pid;
								return p;
						}
				}

				public class Response : Api.Response
				{
						public List<string> beacons;					// StringArray

						public override void check()
						{
								// Leaves an empty list when the server omits beacons, so callers
								// can iterate without a null check.
								if(beacons == null) beacons = new List<string>();
						}
				}
		}
}
