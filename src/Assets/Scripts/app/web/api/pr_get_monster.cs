/*
 * Declares the signed GET call, api id 26, that sends the current player's pid and a monster mid
 * and reads back a mon record and a gaas integer list.
 */
using System.Collections.Generic;
using app.network;

namespace app.web.api
{
    public class pr_get_monster : SignaturedApi<pr_get_monster.Response>
    {
        public pr_get_monster()
        {
        }

        public class Request : GetRequest
        {
            public int pid;
			public int mid;

            public override int apiId
            {
                get
                {
                    return 26;
                }
            }

            public override string actionName
            {
                get
                {
                    return "pr_get_monster";
                }
            }

            /// <summary>
            /// e.g. pid 1 with mid 5 gives "&amp;pid=1&amp;mid=5".
            /// </summary>
            public override string toParameters()
            {
                var parameters = string.Empty;

                parameters += "&";
                parameters += "pid=" + this.pid;

                parameters += "&";
                parameters += "mid=" + this.mid;

                return parameters;
            }
        }

        /// <summary>
        /// check only fills a null gaas with an empty list; mon is left as the reply had it and can
        /// be null.
        /// </summary>
        public class Response : Api.Response
        {
            public Monster mon;
            public List<int> gaas;

            public class Monster{
                public int muid;
                public int mid;
            }

            public override void check()
            {
                if(this.gaas == null)
                {
                    this.gaas = new List<int>();
                }
            }
        }

        /// <summary>
        /// Takes only mid; pid comes from ApiUtility.pid.
        /// </summary>
        public static pr_get_monster create(int mid)
        {
            var api = Api.create<pr_get_monster>();

           	var parameter = new pr_get_monster.Request {
				pid = ApiUtility.pid,
				mid = mid,
			};
            
            api.setup(parameter);

            return api;
        }
    }
}
