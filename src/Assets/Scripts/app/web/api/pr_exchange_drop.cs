/*
 * Declares the signed GET call that exchanges a drop, sending pid, daid and price and receiving
 * drop and daward integer lists.
 */
using System.Collections.Generic;
using app.reference;
using app.network;

// ドロップ情報獲得
namespace app.web.api
{
    public class pr_exchange_drop : SignaturedApi<pr_exchange_drop.Response>
    {
        public pr_exchange_drop()
        {
        }

        public class Request : GetRequest
        {
            public int pid;
			public int daid;
			public string price;

            public override int apiId
            {
                get
                {
                    return 5;
                }
            }

            public override string actionName
            {
                get
                {
                    return "pr_exchange_drop";
                }
            }

            /// <summary>
            /// Concatenates the values as they are, e.g. pid 1, daid 2 and price "100" give
            /// "&amp;pid=1&amp;daid=2&amp;price=100"; nothing here escapes price.
            /// </summary>
            public override string toParameters()
            {
                var parameters = string.Empty;

                parameters += "&";
                parameters += "pid=" + this.pid;

                parameters += "&";
                parameters += "daid=" + this.daid;

                parameters += "&";
                parameters += "price=" + this.price;

                return parameters;
            }
        }

        public class Response : Api.Response
        {
            public List<int> drop;
            public List<int> daward;

            /// <summary>
            /// Replaces a null drop or daward with an empty list, so both are non-null after check.
            /// </summary>
            public override void check()
            {
                if(drop == null)
                {
                    drop = new List<int>();
                }

                if(daward == null)
                {
                    daward = new List<int>();
                }
            }
        }

        /// <summary>
        /// Unlike the calls that read ApiUtility.pid, this one takes pid from the caller.
        /// </summary>
        public static pr_exchange_drop create(int pid, int daid, string price)
        {
            var api = Api.create<pr_exchange_drop>();

           	var parameter = new pr_exchange_drop.Request {
				pid = pid,
				daid = daid,
				price = price,
			};
            
            api.setup(parameter);

            return api;
        }
    }
}
