/*
 * A catalogue of static factories: each method builds one API request object from its arguments.
 * Many also add the player ID from ApiUtility.pid, and the search and near-user calls convert
 * arguments to strings or flags. The methods only create requests; sending and handling responses
 * happen elsewhere.
 */
using System.Collections.Generic;
using app.data;

namespace app.web.api
{
		/// <summary>
		/// API一覧: 呼び出し元が使う名前で各APIを作る (ApiManagerの基底)
		/// </summary>
		public class ApiCatalog : briteren.framework.util.CoroutineBehaviour
		{
				/// <summary>
				/// Passes the device uuid from DataInterface and Define.version; link is optional
				/// and defaults to null.
				/// </summary>
				public static pr_login ログイン(Link.Request link = null) { return pr_login.create(DataInterface.uuid, global::Define.version, link); }
				public static pr_get_player_data プレイヤー情報を取得() { return pr_get_player_data.create(); }

				/// <summary>
				/// GeoHashList and Drops are sent in their ToString form.
				/// </summary>
				public static pr_treasure_search サーチ(GeoHashList geos, Drops ntdrops) { return pr_treasure_search.create(ApiUtility.pid, geos.ToString(), ntdrops.ToString()); }
				public static pr_get_drop ドロップ取得(string drops) { return pr_get_drop.create(ApiUtility.pid, drops); }
				public static pr_get_maps 周辺マップ取得(List<string> geos) { return pr_get_maps.create(geos); }
				public static pr_get_treasure トレジャー取得(string map_id, int stype) { return pr_get_treasure.create(ApiUtility.pid, map_id, stype); }
				/// <summary>
				/// Takes the beacon's buuid, major and minor as strings, matching the string fields
				/// of EventBeaconTreasurePoint.BeaconId.
				/// </summary>
				public static pr_get_beacon_treasure ビーコントレジャー取得(string map_id, string buuid, string major, string minor, int stype) { return pr_get_beacon_treasure.create(map_id, buuid, major, minor, stype); }
				public static pr_get_monster モンスター取得(int mid) { return pr_get_monster.create(mid); }

				public static pr_exchange_drop ドロップ交換(int daid, string price) { return pr_exchange_drop.create(ApiUtility.pid, daid, price); }
				public static pr_download_wallpaper 壁紙ダウンロード(int daid) { return pr_download_wallpaper.create(daid); }

				public static pr_get_near_user ちかくの人取得() { return pr_get_near_user.create(); }
				public static pr_near_user_search ちかくの人サーチ() { return pr_near_user_search.create(); }
				/// <summary>
				/// The bool becomes 1 or 0; the first argument is the caller's own pid and the
				/// second is the target pid.
				/// </summary>
				public static pr_using_near_user ちかくの人助っ人設定(string pid, bool use) { return pr_using_near_user.create(ApiUtility.pid, pid, use ? 1 : 0); }

				public static pr_get_user_mails メール一覧取得() { return pr_get_user_mails.create(); }
				public static pr_get_user_mail メール取得(int mid) { return pr_get_user_mail.create(ApiUtility.pid, mid); }
				public static pr_delete_user_mail メール削除(int mid, int all) { return pr_delete_user_mail.create(ApiUtility.pid, mid, all); }
				public static pr_get_user_mail_item メール添付アイテム取得(int mid) { return pr_get_user_mail_item.create(ApiUtility.pid, mid); }

				public static pr_get_px_codes 取得コード一覧取得() { return pr_get_px_codes.create(); }
				public static pr_get_px_code コード取得(int stype) { return pr_get_px_code.create(stype); }
				public static pr_get_px_monster パズドラクロスモンスター取得(string code) { return pr_get_px_monster.create(ApiUtility.pid, code); }

				public static pr_get_acvs 達成一覧取得() { return pr_get_acvs.create(); }
				public static pr_get_acv_awards 達成報酬状況一覧取得() { return pr_get_acv_awards.create(ApiUtility.pid); }

				// マスターデータ
				public static pr_download_card_data カードデータ取得() { return pr_download_card_data.create(); }
				/// <summary>
				/// These master-data factories take no arguments.
				/// </summary>
				public static pr_download_drop_award ドロップ報酬一覧取得() { return pr_download_drop_award.create(); }
				public static pr_download_treasure_award トレジャー報酬一覧取得() { return pr_download_treasure_award.create(); }
				public static pr_download_beacon_data ビーコンデータ取得() { return pr_download_beacon_data.create(); }
				public static pr_download_monster_data モンスター一覧取得() { return pr_download_monster_data.create(); }
				public static pr_download_acv_data 達成報酬一覧取得() { return pr_download_acv_data.create(); }
		}
}
