/*
 * Declares the signed GET call that fetches treasure maps for a set of geohash areas. create joins
 * the caller's geohashes into one comma-separated geos value and sends it with ApiUtility.pid. The
 * reply holds current and next normal treasures with their shared times, plus event, beacon and px
 * treasure lists. Each treasure is a positional list whose typed getters read fixed indexes, and
 * check makes every list non-null.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using app.tips;
using app.reference;
using app.util;
using app.Beacon;

using app.objects;

namespace app.web.api
{
    public class pr_get_maps : SignaturedApi<pr_get_maps.Response>
    {
        public class Request : GetRequest
        {
            public int pid;
            public string geos;

            public override int apiId
            {
                get
                {
                    return 16;
                }
            }

            public override string actionName
            {
                get
                {
                    return "pr_get_maps";
                }
            }

            /// <summary>
            /// The result ends with a trailing '&amp;', e.g.
            /// "&amp;pid=1&amp;geos=xn76u,xn76v&amp;".
            /// </summary>
            public override string toParameters()
            {
                var parameters = string.Empty;

                parameters += "&";
                parameters += "pid=" + this.pid;

                parameters += "&";
                parameters += "geos=" + this.geos;

                parameters += "&";

                return parameters;
            }
        }

        public class Response : Api.Response
        {
            public string ntime;
            public List<NormalTreasure> ntre;//今日わかっている現在トレジャー

            public string nntime;
            public List<NormalTreasure> nntre;//今日わかっていないトレジャー

            public List<EventTreasure> etre;
            public List<EventBeaconTreasure> ebtre;
            public List<PxTreasure> pxtre;

            /// <summary>
            /// Fills each null list with an empty one and runs check on every etre and ebtre entry,
            /// so a bad begin value in those entries surfaces here rather than later when a point
            /// is built.
            /// </summary>
            public override void check()
            {
                if(ntre == null){
                    ntre = new List<NormalTreasure>();
                }

                if(!string.IsNullOrEmpty(ntime)){
                    var nowFinishTime = ntime.ToDateTime();
                }

                if(nntre == null){
                    nntre = new List<NormalTreasure>();
                }

                if(!string.IsNullOrEmpty(nntime)){
                    var nextRenewalTime = nntime.ToDateTime();
                }

                if(etre == null){
                    etre = new List<EventTreasure>();
                }
                foreach(var temp in etre){
                    temp.check();
                }
                if(ebtre == null){
                    ebtre = new List<EventBeaconTreasure>();
                }
                foreach(var temp in ebtre){
                    temp.check();
                }

                if(pxtre == null){
                    pxtre = new List<PxTreasure>();
                }
            }

            #region

            /// <summary>
            /// Positional entry: index 0 is map_id, 1 is stype and 2 is geo. The int getter
            /// unboxes, so a non-int at index 1 throws InvalidCastException.
            /// </summary>
            public class NormalTreasure : List<System.Object>
            {
                public string map_id
                {
                    get { return (string)this[0]; }
                }

                public int stype
                {
                    get { return (int)this[1]; }
                }

                public string geo
                {
                    get { return (string)this[2]; }
                }
            }

            /// <summary>
            /// Adds begin at index 3 and finish at index 4, each parsed with ToDateTime on every
            /// access.
            /// </summary>
            public class EventTreasure : List<System.Object>
            {
                public string map_id
                {
                    get { return (string)this[0]; }
                }

                public int stype
                {
                    get { return (int)this[1]; }
                }

                public string geo
                {
                    get { return (string)this[2]; }
                }

                public DateTime begin
                {
                    get { return ((string)this[3]).ToDateTime(); }
                }

                public DateTime finish
                {
                    get { return ((string)this[4]).ToDateTime(); }
                }

                /// <summary>
                /// Reads element 3 only so that a missing or non-string begin fails during
                /// Response.check.
                /// </summary>
                public void check()
                {
                    var begin = ((string)this[3]).ToDateTime();
                }
            }

            /// <summary>
            /// Has the same first five positions as EventTreasure, then option at index 5 and name
            /// at index 6.
            /// </summary>
            public class EventBeaconTreasure : List<System.Object>
            {
                public string map_id
                {
                    get { return (string)this[0]; }
                }

                public int stype
                {
                    get { return (int)this[1]; }
                }

                public string geo
                {
                    get { return (string)this[2]; }
                }

                public DateTime begin
                {
                    get { return ((string)this[3]).ToDateTime(); }
                }

                public DateTime finish
                {
                    get { return ((string)this[4]).ToDateTime(); }
                }

                //BeaconIDらをオプションでもらう
                public string option
                {
                    get {
                        return (string)this[5];
                    }
                }

                /// <summary>
                /// Splits option on '|', keeping empty pieces, so "u|1|2" gives buuid "u", major
                /// "1" and minor "2". Asking for a piece past the end throws
                /// IndexOutOfRangeException, and option is split again on every call.
                /// </summary>
                public string optionArg(int i)
                {
                    return option.Split(new string[]{"|",}, StringSplitOptions.None)[i];
                }

                public string buuid
                {
                    get {
                        return optionArg(0);
                    }
                }

                public string major
                {
                    get {
                        return optionArg(1);
                    }
                }

                public string minor
                {
                    get {
                        return optionArg(2);
                    }
                }

                public string name
                {
                    get { return (string)this[6]; }
                }

                /// <summary>
                /// Makes the same early begin check as EventTreasure.check, against index 3.
                /// </summary>
                public void check()
                {
                    var begin = ((string)this[3]).ToDateTime();
                }
            }

            /// <summary>
            /// Shares EventTreasure's layout and getters; Response.check does not run check on
            /// these entries.
            /// </summary>
            public class PxTreasure : EventTreasure
            {
            }
            #endregion
        }

        /// <summary>
        /// Builds geos by appending each geohash plus a comma and cutting off the last character,
        /// e.g. ["xn76u","xn76v"] gives "xn76u,xn76v". An empty list leaves r empty, so
        /// Substring(0, -1) throws ArgumentOutOfRangeException.
        /// </summary>
        public static pr_get_maps create(List<string> geos)
        {
            var api = Api.create<pr_get_maps>();

           	var parameter = new pr_get_maps.Request {
				pid = ApiUtility.pid,
				geos = ((Func<string>)(() => {
                    string r = string.Empty;

                    foreach(var geo in geos){
                        r += geo;
						r += ",";
                    }

                    r = r.Substring(0, r.Length - 1);

                    return r;
                }))(),
			};
            
            api.setup(parameter);

            return api;
        }
    }
}
