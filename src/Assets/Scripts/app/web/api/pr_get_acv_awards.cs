/*
 * Declares the signed GET call, api id 30, that sends a caller-given pid and returns the daopids
 * and combob lists.
 */
using System.Collections.Generic;
using app.reference;

// 達成済み実績報酬情報
namespace app.web.api
{
    public class pr_get_acv_awards : SignaturedApi<pr_get_acv_awards.Response>
    {
        public pr_get_acv_awards()
        {
        }

        public class Request : GetRequest
        {
            public int pid;

            public override int apiId
            {
                get
                {
                    return 30;
                }
            }

            public override string actionName
            {
                get
                {
                    return "pr_get_acv_awards";
                }
            }

            /// <summary>
            /// e.g. pid 7 gives "&amp;pid=7".
            /// </summary>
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
            public List<int> daopids;
            public List<int> combob;

            /// <summary>
            /// Only daopids is replaced with an empty list when null; combob keeps whatever the
            /// reply held, including null.
            /// </summary>
            public override void check()
            {
                if(daopids == null)
                {
                    daopids = new List<int>();
                }
            }
        }

        /// <summary>
        /// Takes pid from the caller rather than from ApiUtility.pid.
        /// </summary>
        public static pr_get_acv_awards create(int pid)
        {
            var api = Api.create<pr_get_acv_awards>();

           	var parameter = new pr_get_acv_awards.Request {
				pid = pid,
			};
            
            api.setup(parameter);

            return api;
        }
    }
}
