/*
 * Logs in by device uuid and app version and receives the player id, access key and secret key.
 * create copies psid and ppid from a link request when one is given. toParameters adds them only
 * when psid is non-null, giving for example "&uuid=u&ver=v&psid=s&ppid=7"; otherwise the query
 * carries just uuid and ver.
 */
namespace app.web.api
{
		/// <summary>
		/// ログイン: uuidでアカウントを作成/取得し、通信の鍵を受け取る
		/// </summary>
		public class pr_login : SignaturedApi<pr_login.Response>
		{
				public static pr_login create( string uuid, string ver, Link.Request link ){
						var instance = Api.create<pr_login>();
						instance.setup<Response>(new Request
						{
								uuid = uuid,
								ver = ver,
								psid = link != null ? link._psid : null,
								ppid = link != null ? link._ppid : 0,
						});
						return instance;
				}

				public class Request : GetRequest
				{
						public string uuid;
						public string ver;
						public string psid;			// パズドラ連動リクエストのpsid (無ければnull)
						public int ppid;			// パズドラ連動リクエストのppid

						public override int apiId { get{ return 1; } }
						public override string actionName { get{ return "pr_login"; } }
						/// <summary>
						/// Login overrides signed to false, unlike the other requests here, because
						/// the secret key sk only arrives in this call's response.
						/// </summary>
						public override bool signed { get{ return false; } }
						public override string toParameters()
						{
								string p = string.Empty;
								p += "&";p += "uuid=" + uuid;
								p += "&";p += "ver=" + ver;
								if(psid != null){
										p += "&";p += "psid=" + psid;
										p += "&";p += "ppid=" + ppid;
								}
								return p;
						}
				}

				public class Response : Api.Response
				{
						public int id;					// Int プレイヤーID
						public string ak;				// String アクセスキー
						public string time;			// String サーバー時刻 yyMMddHHmmss
						public string sk;				// String 秘密鍵(AES, base64)
						public app.data.MasterData.Version mver;		// マスターデータのバージョン

						public override void check()
						{
								// An absent master data version becomes a default Version object,
								// so callers can read it without a null check.
								if(mver == null) mver = new app.data.MasterData.Version();
						}
				}
		}
}
