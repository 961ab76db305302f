/*
 * Declares the signed GET call, api id 29, that fetches the current player's acv dictionary, using
 * ApiUtility.pid.
 */
using System.Collections.Generic;
using app.reference;

// 実績情報
namespace app.web.api
{
    public class pr_get_acvs : SignaturedApi<pr_get_acvs.Response>
    {
        public pr_get_acvs()
        {
        }

        public class Request : GetRequest
        {
            public int pid;

            public override int apiId
            {
                get
                {
                    return 29;
                }
            }

            public override string actionName
            {
                get
                {
                    return "pr_get_acvs";
                }
            }

            public override string toParameters()
            {
                var parameters = string.Empty;

                parameters += "&";
                parameters += "pid=" + this.pid;

                return parameters;
            }
        }

        public class Response : Api.Response
        {
            public Dictionary<string, int> acv;

            /// <summary>
            /// Replaces a null acv with an empty dictionary so callers can use it without a null
            /// check; indexing a missing key still throws KeyNotFoundException.
            /// </summary>
            public override void check()
            {
                if(this.acv == null)
                {
                    this.acv = new Dictionary<string, int>();
                }
            }
        }

        public static pr_get_acvs create()
        {
            var api = Api.create<pr_get_acvs>();

           	var parameter = new pr_get_acvs.Request {
				pid = ApiUtility.pid,
			};
            
            api.setup(parameter);

            return api;
        }
    }
}
