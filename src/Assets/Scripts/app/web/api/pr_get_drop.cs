/*
 * Declares the signed GET call, api id 4, that sends a drops string for a caller-given pid and
 * reads back a drop integer list.
 */
using System.Collections.Generic;
using app.reference;

namespace app.web.api
{
    public class pr_get_drop : SignaturedApi<pr_get_drop.Response>
    {
        public pr_get_drop()
        {
        }

        public class Request : GetRequest
        {
            public int pid;
            public string drops;
            public int time;

            public override int apiId
            {
                get
                {
                    return 4;
                }
            }

            public override string actionName
            {
                get
                {
                    return "pr_get_drop";
                }
            }

            public override string toParameters()
            {
                var parameters = string.Empty;

                parameters += "&";
                parameters += "pid=" + this.pid;

                parameters += "&";
                parameters += "drops=" + this.drops;

                parameters += "&";
                // The time value is read from ApiUtility.timeStamp each time toParameters runs.
                parameters += "time=" + ApiUtility.timeStamp;

                return parameters;
            }
        }

        public class Response : Api.Response
        {
            public List<int> drop;

            /// <summary>
            /// Replaces a null drop with an empty list so callers can iterate it directly.
            /// </summary>
            public override void check()
            {
                if(drop == null)
                {
                    drop = new List<int>();
                }
            }
        }

        /// <summary>
        /// drops is sent exactly as given, so building its format is up to the caller.
        /// </summary>
        public static pr_get_drop create(int pid, string drops)
        {
            var api = Api.create<pr_get_drop>();

            var parameter = new pr_get_drop.Request {
                pid = pid,
                drops = drops,
            };

            api.setup(parameter);

            return api;
        }
    }
}
