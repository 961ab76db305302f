/*
 * Declares the signed GET call that reports a beacon treasure. create packs the beacon's buuid,
 * major and minor with map_id and stype and adds ApiUtility.pid. The reply is parsed with the same
 * shape as pr_get_treasure.
 */
using UnityEngine;
using app.tips;
using app.reference;
using app.objects;
using app.util;
using ArExtentions;

namespace app.web.api
{
    public class pr_get_beacon_treasure : SignaturedApi<pr_get_beacon_treasure.Response>
    {
        public class Request : GetRequest
        {
            public int pid;
            public string buuid;
            public string major;
            public string minor;

            public string map_id;

            public int stype;

            public override int apiId
            {
                get
                {
                    return 21;
                }
            }

            public override string actionName
            {
                get
                {
                    return "pr_get_beacon_treasure";
                }
            }

            /// <summary>
            /// Emits the six fields in a fixed order, e.g.
            /// "&amp;pid=1&amp;buuid=u&amp;major=2&amp;minor=3&amp;map_id=m&amp;stype=4"; string
            /// values go in unescaped.
            /// </summary>
            public override string toParameters()
            {
                var parameters = string.Empty;

                parameters += "&";
                parameters += "pid=" + this.pid;

                parameters += "&";
                parameters += "buuid=" + this.buuid;

                parameters += "&";
                parameters += "major=" + this.major;

                parameters += "&";
                parameters += "minor=" + this.minor;

                parameters += "&";
                parameters += "map_id=" + this.map_id;

                parameters += "&";
                parameters += "stype=" + this.stype;

                return parameters;
            }
        }

        /// <summary>
        /// Adds nothing, so it has exactly the fields and check behaviour of
        /// pr_get_treasure.Response.
        /// </summary>
        public class Response : pr_get_treasure.Response
        {
        }

        /// <summary>
        /// The argument order differs from the Request field order: map_id comes first here.
        /// </summary>
        public static pr_get_beacon_treasure create(
            string map_id,
            string buuid,
            string major,
            string minor,
			int stype)
        {
            var api = Api.create<pr_get_beacon_treasure>();

           	var parameter = new pr_get_beacon_treasure.Request {
				pid = ApiUtility.pid,
                map_id = map_id,
				buuid = buuid,
				major = major,
				minor = minor,
				stype = stype,
			};
            
            api.setup(parameter);

            return api;
        }
    }
}
