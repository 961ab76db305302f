/*
 * Declares the signed GET call, api id 23, that lists the current player's px codes. check
 * guarantees a non-null px_codes, and each Code exposes its stamp type and its two timestamps as
 * parsed values.
 */
using System;
using System.Collections.Generic;
using app.reference;
using app.data;

// QRトレジャー
namespace app.web.api
{
    public class pr_get_px_codes : SignaturedApi<pr_get_px_codes.Response>
    {
        public pr_get_px_codes()
        {
        }

        public class Request : GetRequest
        {
            public int pid;

            public override int apiId
            {
                get
                {
                    return 23;
                }
            }

            public override string actionName
            {
                get
                {
                    return "pr_get_px_codes";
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
            public List<Code> px_codes;

            /// <summary>
            /// Replaces a null px_codes with an empty list.
            /// </summary>
            public override void check()
            {
                if(this.px_codes == null){
                    this.px_codes = new List<Code>();
                }
            }
        }

        /// <summary>
        /// Derives from List&lt;System.Object&gt; but reads named fields rather than list
        /// positions, so its data lives in stamp_type, getting_at and expired_at.
        /// </summary>
        public class Code : List<System.Object>
        {
            public int stamp_type;
            public string getting_at;
            public string expired_at;

            public int スタンプタイプ { get { return stamp_type; } }
            /// <summary>
            /// Both date properties parse their string with ToDateTime on every access rather than
            /// caching the result.
            /// </summary>
            public DateTime 取得日時{ get { return getting_at.ToDateTime(); } }
            public DateTime 使用期限日時{ get { return expired_at.ToDateTime(); } }
        }

        public static pr_get_px_codes create()
        {
            var api = Api.create<pr_get_px_codes>();

           	var parameter = new pr_get_px_codes.Request {
				pid = ApiUtility.pid,
			};
            
            api.setup(parameter);

            return api;
        }
    }
}
