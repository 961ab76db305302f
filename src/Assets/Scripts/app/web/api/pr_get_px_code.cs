/*
 * Declares the signed GET call, api id 24, that requests one px code for a stamp type and returns
 * qrv and px_code.
 */
using app.reference;

// PX１件取得
namespace app.web.api
{
    public class pr_get_px_code : SignaturedApi<pr_get_px_code.Response>
    {
        public pr_get_px_code()
        {
        }

        public class Request : GetRequest
        {
            public int pid;
            public int stype;

            public override int apiId
            {
                get
                {
                    return 24;
                }
            }

            public override string actionName
            {
                get
                {
                    return "pr_get_px_code";
                }
            }

            public override string toParameters()
            {
                var parameters = string.Empty;

                parameters += "&";
                parameters += "pid=" + this.pid;

                parameters += "&";
                parameters += "stype=" + this.stype;

                return parameters;
            }
        }

        /// <summary>
        /// There is no check override, so px_code can be null and qrv 0 when the reply leaves them
        /// out.
        /// </summary>
        public class Response : Api.Response
        {
            public int qrv;
            public string px_code;
        }

        /// <summary>
        /// The caller gives stype; pid comes from ApiUtility.pid.
        /// </summary>
        public static pr_get_px_code create(int stype)
        {
            var api = Api.create<pr_get_px_code>();

           	var parameter = new pr_get_px_code.Request {
				pid = ApiUtility.pid,
                stype = stype,
			};
            
            api.setup(parameter);

            return api;
        }
    }
}
