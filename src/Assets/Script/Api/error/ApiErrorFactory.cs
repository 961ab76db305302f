/*
 * Maps each ResponseCode to one prebuilt ApiError subclass instance and looks it up from an
 * integer code. Every ResponseCode member has an entry.
 */
using System.Collections.Generic;

namespace app.web.api.error
{
		public class ApiErrorFactory
		{
				/// <summary>
				/// The instances are created once and shared. create returns the same object for a
				/// given code every time, so fields set on it, such as detail or apiId, remain for
				/// later lookups.
				/// </summary>
				public static Dictionary<ApiError.ResponseCode,ApiError> errors = new Dictionary<ApiError.ResponseCode,ApiError>{
						{ApiError.ResponseCode.エラーなし,new エラーなし()},
						{ApiError.ResponseCode.予期せぬエラー,new 予期せぬエラー()},
						{ApiError.ResponseCode.ユーザ未登録,new ユーザ未登録()},
						{ApiError.ResponseCode.指定されたメールが見つからなかった,new 指定されたメールが見つからなかった()},
						{ApiError.ResponseCode.アカバン及びクライアントバージョンエラー,new アカバン及びクライアントバージョンエラー()},
						{ApiError.ResponseCode.メンテナンス中,new メンテナンス中()},
						{ApiError.ResponseCode.JSONパースエラー,new JSONパースエラー()},
						{ApiError.ResponseCode.システムネットワークエラー,new システムネットワークエラー()},
						{ApiError.ResponseCode.リクエストエラー,new リクエストエラー()},
						{ApiError.ResponseCode.レスポンスバッファーオーバーフロー,new レスポンスバッファーオーバーフロー()},
						{ApiError.ResponseCode.タイムアウト,new タイムアウト()},
						{ApiError.ResponseCode.API認証エラー,new API認証エラー()},
						{ApiError.ResponseCode.サーチ回数が回復していない,new サーチ回数が回復していない()},
						{ApiError.ResponseCode.近くの人更新実行可能時間まで経っていない,new 近くの人更新実行可能時間まで経っていない()},
						{ApiError.ResponseCode.ドロップ交換済み,new ドロップ交換済み()},
						{ApiError.ResponseCode.ドロップ交換期間切れ,new ドロップ交換期間切れ()},
						{ApiError.ResponseCode.ドロップ不足,new ドロップ不足()},
						{ApiError.ResponseCode.メール添付アイテム数上限エラー,new メール添付アイテム数上限エラー()},
						{ApiError.ResponseCode.メール添付アイテム受取済み,new メール添付アイテム受取済み()},
						{ApiError.ResponseCode.ドロップ交換価格エラー,new ドロップ交換価格エラー()},
						{ApiError.ResponseCode.トレジャーの取得に失敗,new トレジャーの取得に失敗()},
						{ApiError.ResponseCode.連動の時間制限エラー,new 連動の時間制限エラー()},
						{ApiError.ResponseCode.トレジャー取得失敗ハッシュ不一致エラー,new トレジャー取得失敗ハッシュ不一致エラー()},
						{ApiError.ResponseCode.パズドラXシリアルコード使用済みエラー,new パズドラXシリアルコード使用済みエラー()},
						{ApiError.ResponseCode.パズドラXモンスター有効日時エラー,new パズドラXモンスター有効日時エラー()}
				};

				public static ApiError create(int responseCode)
				{
						// Any int can be cast to the enum, but a code without an entry, such as
						// 999 or 404, makes the lookup throw KeyNotFoundException.
						return errors[(ApiError.ResponseCode)responseCode];
				}
		}
}
