using System.Collections.Generic;

namespace app.web.api
{
		// ちかくの人 (pr_get_near_user, pr_near_user_search)
		public class User
		{
				public int pid;					// Int
				public string name;			// String
				public int lv;					// Int ランク
				public int camp;				// Int 陣営
				public int crown;				// Int 冠
				public LeaderCard lc;		// IntArray リーダー
				public int used;				// Int 1:助っ人に設定中
				public string ult;			// String 助っ人の期限 yyMMddHHmmss
		}

		// リーダーのカード [id, level, plus, 覚醒スキル値, 潜在覚醒スキル値]
		public class LeaderCard : List<long>
		{
				long at(int i) { return i < Count ? this[i] : 0; }
				public int id { get { return (int)at(0); } }
				public int level { get { return (int)at(1); } }
				public int plus { get { return (int)at(2); } }
				public int 覚醒スキル値 { get { return (int)at(3); } }
				public long 潜在覚醒スキル値 { get { return at(4); } }
		}
}
