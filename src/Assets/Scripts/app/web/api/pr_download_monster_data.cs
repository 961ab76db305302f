/*
 * Declares the signed GET call that requests monster data for the current player: create fills a
 * Request with ApiUtility.pid and passes it to setup, and the reply is read into
 * Response.monsters.
 */
using System.Collections.Generic;
using app.network;
using app.util;

namespace app.web.api
{
    public class pr_download_monster_data : SignaturedApi<pr_download_monster_data.Response>
    {
        public pr_download_monster_data()
        {
        }

        public class Request : GetRequest
        {
            public int pid;

            public override int apiId
            {
                get
                {
                    return 25;
                }
            }

            public override string actionName
            {
                get
                {
                    return "pr_download_monster_data";
                }
            }

            /// <summary>
            /// Appends pid to a leading '&amp;', e.g. pid 42 gives "&amp;pid=42".
            /// </summary>
            public override string toParameters()
            {
                var parameters = string.Empty;

                parameters += "&";
                parameters += "pid=" + this.pid;

                return parameters;
            }
        }

        /// <summary>
        /// There is no check override here, so this class does not replace a missing monsters list
        /// with an empty one.
        /// </summary>
        public class Response : Api.Response
        {
            public List<Monster> monsters;

            public class Monster{
                public int id;
                public string nm;
                public int ma;
                public int st;
                public string rt;
            }
        }

        public static pr_download_monster_data create()
        {
            var api = Api.create<pr_download_monster_data>();

           	var parameter = new pr_download_monster_data.Request {
				pid = ApiUtility.pid,
			};
            
            api.setup(parameter);

            return api;
        }
    }
}
