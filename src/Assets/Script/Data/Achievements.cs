/*
 * Tracks per-achievement progress against definitions held in DataInterface.masterData.
 * Achievement is one master definition, and Achievements keeps a static dictionary from id to
 * Status. The constructor seeds that dictionary with a zero count for every master entry, and set
 * overwrites entries with counts received as string-keyed maps. Each Status looks its definition
 * up again on every property read. toList can filter the statuses by their prerequisites being
 * achieved and by the client time falling inside their window.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace app.data
{
    public class Achievement
    {
        public Int32 ID;															// アチーブメントID
        public String タイトル = "タイトル"; // タイトル

        public String 達成条件テキスト = "達成条件テキスト";	// 達成条件文章
        public String 報酬テキスト = "報酬テキスト";				// 達成報酬文章

        public Int32 ノルマ = 9999;													// 達成に必要なタスクの数
        public List<Int32> 開放条件 = new List<Int32>();		// 解放条件のAchievementのID

        public DateTime 開始時刻;
        public DateTime 終了時刻;

        public Boolean リセットフラグ;
    }

    public class Achievements
    {
        public class Status
        {
            public Int32 アチーブメントID;
            public Int32 達成数;

            public Status() { }
            public Status(Status source) { アチーブメントID = source.アチーブメントID; 達成数 = source.達成数; }

            // 様子見
            public Status clone() { return new Status(this); }

            // 実験用
            public Int32 達成数Ex
            {
                get
                {
                    if (アチーブメント.リセットフラグ)
                    {
                        // Repeatable achievements report progress within the current round: with
                        // ノルマ 5 and 達成数 12 this returns 2.
                        return 達成数 % ノルマ;
                    }
                    return 達成数;
                }
            }

            // 必要に応じてnullを返すので注意
            public Achievement アチーブメント
            {
                get
                {
                    // The definition is looked up on every read, so the pass-through properties
                    // below need the id to be present in master data.
                    if (DataInterface.masterData.achievements.ContainsKey(アチーブメントID))
                    {
                        return DataInterface.
                            masterData.achievements[アチーブメントID];
                    }
                    else
                    {
                        return null;
                    }
                }
            }

            public Int32 ノルマ { get { return アチーブメント.ノルマ; } }

            // 1f == 達成率最大
            public Single 達成率
            {
                get
                {
                    // Uses the round-relative count, so 3 of 5 gives 0.6; the result is clamped to
                    // 0..1.
                    return Mathf.Clamp((Single)達成数Ex / (Single)アチーブメント.ノルマ, 0, 1);
                }
            }

            public Boolean 達成済み
            {
                // Compares the raw count, so a repeatable achievement stays achieved once its
                // quota is first reached.
                get { return 達成数 >= ノルマ; }
            }

            public String タイトル { get { return アチーブメント.タイトル; } }
            public String 達成条件テキスト { get { return アチーブメント.達成条件テキスト; } }
            public String 報酬テキスト { get { return アチーブメント.報酬テキスト; } }

            public DateTime 開始時刻 { get { return アチーブメント.開始時刻; } }
            public DateTime 終了時刻 { get { return アチーブメント.終了時刻; } }
            public Boolean 何回でも取れる { get { return アチーブメント.リセットフラグ; } }
        }

        /// <summary>
        /// Static, so constructing another Achievements replaces the dictionary that every instance
        /// and the indexer share.
        /// </summary>
        public static Dictionary<Int32, Status> _;

        public Achievements()
        {
            _ = new Dictionary<int, Status>();
            foreach (var アチーブメント in DataInterface.masterData.achievements.Values)
            {
                var 固有id = アチーブメント.ID;
                var 達成数 = 0;
                _[固有id] = new Status { アチーブメントID = 固有id, 達成数 = 達成数 };
            }
        }

        public void set(Dictionary<string, Int32> achivementIdToCount)
        {
            foreach (var kvp in achivementIdToCount)
            {
                // Keys must be decimal ids, since Int32.Parse throws on any other key. Ids missing
                // from master data are still stored here and later dropped by toList.
                var 固有id = Int32.Parse(kvp.Key);
                var 達成数 = kvp.Value;
                _[固有id] = new Status { アチーブメントID = 固有id, 達成数 = 達成数 };
            }
        }

        public Status this[Int32 achievementId]
        {
            // The getter throws KeyNotFoundException for an id that was never seeded or set.
            get { return _[achievementId]; }
            set { _[achievementId] = value; }
        }

        public List<Status> toList() { return toList(true, true); }

        public List<Status> toList(Boolean 開放済み, Boolean 期限内)
        {
            // Null statuses and those without a master definition are removed first, so the later
            // checks can read the definition.
            return _.Select(kvp => kvp.Value).Where(value => value != null).Where(value => value.アチーブメント != null).Where(value => !開放済み || 開放済み確認(value)).Where(value => !期限内 || 期限内確認(value)).ToList();
        }

        private Boolean 期限内確認(Status status)
        {
            // Both bounds are inclusive.
            if (status.開始時刻 <= Framework.clientTime && Framework.clientTime <= status.終了時刻)
            {
                return true;
            }
            return false;
        }

        private Boolean 開放済み確認(Int32 achievementId)
        {
            return 開放済み確認(_[achievementId]);
        }

        private Boolean 開放済み確認(Status status)
        {
            var 開放条件群 = status.アチーブメント.開放条件;

            Int32 id;

            foreach (var kaihouId in 開放条件群)
            {
                id = kaihouId;
                // 0なら解放されている
                if (id == 0)
                {
                    continue;
                }
                // Every non-zero prerequisite id must be in the dictionary. One unachieved
                // prerequisite keeps this achievement locked, and an empty list unlocks it.
                if (_[id].達成済み == false)
                {
                    return false;
                }
            }
            return true;
        }
    }
}
