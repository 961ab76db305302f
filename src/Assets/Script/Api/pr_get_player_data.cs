using System.Collections.Generic;

namespace app.web.api
{
		/// <summary>
		/// プレイヤー情報を取得
		/// </summary>
		public class pr_get_player_data : SignaturedApi<pr_get_player_data.Response>
		{
				public static pr_get_player_data create(){
						var instance = Api.create<pr_get_player_data>();
						instance.setup<Response>(new Request
						{
								pid = ApiUtility.pid,
						});
						return instance;
				}

				public class Request : GetRequest
				{
						public int pid;

						public override int apiId { get{ return 2; } }
						public override string actionName { get{ return "pr_get_player_data"; } }
						public override string toParameters()
						{
								string p = string.Empty;
								p += "&";p += "pid=" + pid;
								return p;
						}
				}

				public class Response : Api.Response
				{
						public string name;					// String プレイヤー名
						public int lv;							// Int ランク
						public int crown;						// Int 冠
						public int camp;						// Int 陣営
						public LeaderCard lc;				// IntArray リーダー
						public List<int> drop;			// IntArray 所持ドロップ (赤,青,緑,黄,紫,虹)
						public Dictionary<string, int> tre;		// スタンプタイプ => スタンプ数
						public List<string> gtre;		// 今期取得済みトレジャーのmap_id
						public List<int> daward;		// 交換済みドロップ報酬ID
						public List<int> daopids;		// アンロック済みドロップ報酬ID
						public Dictionary<string, int> acv;		// 達成ID => 達成数
						public List<pr_get_monster.Response.Monster> mons;		// 図鑑のモンスター
						public List<int> combob;		// コンボボーナス
						public int dist;						// Int 本日の移動距離(m)
						public int mcnt;						// Int メール数
						public string mes;					// String おしらせ
						public string smes;					// String スクロールメッセージ
						public string nsmes;				// String 翌日のスクロールメッセージ
						public string ts_time;			// String 次にサーチできる時刻
						public string nus_time;			// String 次にちかくの人サーチできる時刻
						public int wwd;							// Int 歩きスマホに注意ダイアログ表示距離閾値
						public int wws;							// Int 歩きスマホに注意ダイアログ表示時間閾値
						public int bdd;							// Int ビーコン検知距離
						public int mmax;						// Int モンスター図鑑最大所持数

						public override void check()
						{
								if(lc == null) lc = new LeaderCard();
								if(drop == null) drop = new List<int>();
								if(tre == null) tre = new Dictionary<string, int>();
								if(gtre == null) gtre = new List<string>();
								if(daward == null) daward = new List<int>();
								if(daopids == null) daopids = new List<int>();
								if(acv == null) acv = new Dictionary<string, int>();
								if(mons == null) mons = new List<pr_get_monster.Response.Monster>();
						}
				}
		}
}
