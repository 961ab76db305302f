/*
 * Declares the signed GET call, api id 19, that asks for users near the current player and reads
 * them into users.
 */
using System.Collections.Generic;
using app.reference;
using app.data;

// 周囲6人情報
namespace app.web.api
{
    public class pr_get_near_user : SignaturedApi<pr_get_near_user.Response>
    {
        public pr_get_near_user()
        {
        }

        public class Request : GetRequest
        {
            public int pid;

            public override int apiId
            {
                get
                {
                    return 19;
                }
            }

            public override string actionName
            {
                get
                {
                    return "pr_get_near_user";
                }
            }

            /// <summary>
            /// Sends only pid, e.g. "&amp;pid=1".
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
            public List<User> users;

            /// <summary>
            /// The empty override runs neither the base check nor any null replacement, so users
            /// can be null when the reply omits it.
            /// </summary>
            public override void check()
            {
            }
        }

        public static pr_get_near_user create()
        {
            var api = Api.create<pr_get_near_user>();

           	var parameter = new pr_get_near_user.Request {
				pid = ApiUtility.pid,
			};
            
            api.setup(parameter);

            return api;
        }
    }
}
