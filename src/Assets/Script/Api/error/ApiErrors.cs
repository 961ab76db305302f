/*
 * Defines one ApiError subclass per ResponseCode. Each has a parameterless constructor that passes
 * its own code to ApiError, so a caller can catch or test a specific failure by type while
 * errorCode still holds the number. ApiErrorFactory holds one instance of each class. Two of the
 * classes carry an extra string field.
 */
using app.web.api;

namespace app.web.api.error
{
		/// <summary>
		/// Code 0 also has a class, so a success code maps to an object through the factory like
		/// any failure does.
		/// </summary>
		public class エラーなし : ApiError
		{
				public エラーなし() : base(ApiError.ResponseCode.エラーなし) {}
		}

		public class 予期せぬエラー : ApiError
		{
				public 予期せぬエラー() : base(ApiError.ResponseCode.予期せぬエラー) {}
		}

		public class ユーザ未登録 : ApiError
		{
				public ユーザ未登録() : base(ApiError.ResponseCode.ユーザ未登録) {}
		}

		public class 指定されたメールが見つからなかった : ApiError
		{
				public 指定されたメールが見つからなかった() : base(ApiError.ResponseCode.指定されたメールが見つからなかった) {}
		}

		public class アカバン及びクライアントバージョンエラー : ApiError
		{
				/// <summary>
				/// Extra text that only this error type carries, separate from the inherited
				/// detail.
				/// </summary>
				public 			 string	msg;
				public アカバン及びクライアントバージョンエラー() : base(ApiError.ResponseCode.アカバン及びクライアントバージョンエラー) {}
		}

		public class メンテナンス中 : ApiError
		{
				public メンテナンス中() : base(ApiError.ResponseCode.メンテナンス中) {}
		}

		/// <summary>
		/// Code 100 sits between the server codes, which go up to 99, and the network codes, which
		/// start at 101.
		/// </summary>
		public class JSONパースエラー : ApiError
		{
				public JSONパースエラー() : base(ApiError.ResponseCode.JSONパースエラー) {}
		}

		// http通信できなかった場合
		public class システムネットワークエラー : ApiError
		{
				public システムネットワークエラー() : base(ApiError.ResponseCode.システムネットワークエラー) {}
		}

		public class リクエストエラー : ApiError
		{
				public リクエストエラー() : base(ApiError.ResponseCode.リクエストエラー) {}
		}

		public class レスポンスバッファーオーバーフロー : ApiError
		{
				public レスポンスバッファーオーバーフロー() : base(ApiError.ResponseCode.レスポンスバッファーオーバーフロー) {}
		}

		public class タイムアウト : ApiError
		{
				public タイムアウト() : base(ApiError.ResponseCode.タイムアウト) {}
		}

		public class API認証エラー : ApiError
		{
				/// <summary>
				/// The base constructor stores the enum value as an int, so errorCode here is 701.
				/// </summary>
				public API認証エラー() : base(ApiError.ResponseCode.API認証エラー) {}
		}

		public class サーチ回数が回復していない : ApiError
		{
				public サーチ回数が回復していない() : base(ApiError.ResponseCode.サーチ回数が回復していない) {}
		}

		public class 近くの人更新実行可能時間まで経っていない : ApiError
		{
				public 近くの人更新実行可能時間まで経っていない() : base(ApiError.ResponseCode.近くの人更新実行可能時間まで経っていない) {}
		}

		public class ドロップ交換済み : ApiError
		{
				public ドロップ交換済み() : base(ApiError.ResponseCode.ドロップ交換済み) {}
		}

		public class ドロップ交換期間切れ : ApiError
		{
				public ドロップ交換期間切れ() : base(ApiError.ResponseCode.ドロップ交換期間切れ) {}
		}

		public class ドロップ不足 : ApiError
		{
				public ドロップ不足() : base(ApiError.ResponseCode.ドロップ不足) {}
		}

		public class トレジャーの取得に失敗 : ApiError
		{
				public トレジャーの取得に失敗() : base(ApiError.ResponseCode.トレジャーの取得に失敗) {}
		}

		public class メール添付アイテム数上限エラー : ApiError
		{
				public メール添付アイテム数上限エラー() : base(ApiError.ResponseCode.メール添付アイテム数上限エラー) {}
		}

		public class メール添付アイテム受取済み : ApiError
		{
				public メール添付アイテム受取済み() : base(ApiError.ResponseCode.メール添付アイテム受取済み) {}
		}

		public class ドロップ交換価格エラー : ApiError
		{
				public ドロップ交換価格エラー() : base(ApiError.ResponseCode.ドロップ交換価格エラー) {}
		}

		public class 連動の時間制限エラー : ApiError
		{
				/// <summary>
				/// Extra text that only this error type carries, alongside the inherited detail.
				/// </summary>
				public string message;
				public 連動の時間制限エラー() : base(ApiError.ResponseCode.連動の時間制限エラー) {}
		}

		public class トレジャー取得失敗ハッシュ不一致エラー : ApiError
		{
				public トレジャー取得失敗ハッシュ不一致エラー() : base(ApiError.ResponseCode.トレジャー取得失敗ハッシュ不一致エラー) {}
		}

		public class パズドラXシリアルコード使用済みエラー : ApiError
		{
				public パズドラXシリアルコード使用済みエラー() : base(ApiError.ResponseCode.パズドラXシリアルコード使用済みエラー) {}
		}


		public class パズドラXモンスター有効日時エラー : ApiError
		{
				public パズドラXモンスター有効日時エラー() : base(ApiError.ResponseCode.パズドラXモンスター有効日時エラー) {}
		}
}
