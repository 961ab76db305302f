/*
 * Declares the signed GET call for the current player's treasure exchange awards. Each award
 * arrives as a positional list that Award exposes as typed properties, and check guarantees a
 * non-null taward.
 */
using System;
using System.Collections.Generic;
using app.reference;
using app.data;

// トレジャー交換報酬 情報取得
namespace app.web.api
{
    public class pr_download_treasure_award : SignaturedApi<pr_download_treasure_award.Response>
    {
        public pr_download_treasure_award()
        {
        }

        public class Request : GetRequest
        {
            public int pid;

            public override int apiId
            {
                get
                {
                    return 15;
                }
            }

            public override string actionName
            {
                get
                {
                    return "pr_download_treasure_award";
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
            public List<Award> taward;

            /// <summary>
            /// Reads fixed positions 0 to 8. Each int getter unboxes with a cast, so an element not
            /// boxed as int throws InvalidCastException, as does a non-string at positions 5 to 7.
            /// </summary>
            public class Award : List<System.Object>
            {
                public int seq
                {
                    get { return (int)this[0]; }
                }

                public int imgid
                {
                    get { return (int)this[1]; }
                }

                public int eventType
                {
                    get { return (int)this[2]; }
                }

                public int taid
                {
                    get { return (int)this[3]; }
                }

                public int treasures
                {
                    get { return (int)this[4]; }
                }

                public string name
                {
                    get { return (string)this[5]; }
                }

                /// <summary>
                /// begin and finish parse their strings again on each access rather than caching
                /// the result.
                /// </summary>
                public DateTime begin
                {
                    get { return ((string)this[6]).ToDateTime(); }
                }

                public DateTime finish
                {
                    get { return ((string)this[7]).ToDateTime(); }
                }

                /// <summary>
                /// True only when element 8 is 0; any other value, e.g. 1, gives false.
                /// </summary>
                public bool listup
                {
                    get { return (int)this[8] == 0; }
                }
            }

            /// <summary>
            /// Replaces a null taward with an empty list so callers can iterate it without a null
            /// check.
            /// </summary>
            public override void check()
            {
                if(this.taward == null){
                    this.taward = new List<Award>();
                }
            }
        }

        public static pr_download_treasure_award create()
        {
            var api = Api.create<pr_download_treasure_award>();

           	var parameter = new pr_download_treasure_award.Request {
				pid = ApiUtility.pid,
			};
            
            api.setup(parameter);

            return api;
        }
    }
}
