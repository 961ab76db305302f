/*
 * Drives the whole game through the Game harness against a local game server and checks that
 * server refusals and transport failures turn into the game's error classes and dialogs. Each test
 * builds its own Game in a using block and changes server, setting or host-map state. It then runs
 * frames with RunUntil until a condition holds, or fails with the log as message. It reads the
 * visible result through StandIn.Engine.Tree and FindTappable, which see only active objects and,
 * for FindTappable, only while input is on.
 */
using System;
using UniRx;
using app.web.api;
using app.web.api.error;
using Xunit;

namespace Game.Tests
{
	public class ApiTests
	{
		[Fact]
		public void ARefusedLoginShowsTheErrorDialogWhoseOkGoesBackToTheTitle()
		{
			using (var game = new Game())
			{
				game.StartToTitle();
				game.Server.Maintenance = true;
				game.Tap("_startButton");

				// The OK button is looked up by the end of its hierarchy path, so this waits until
				// the error dialog is built and input is on again.
				Assert.True(game.RunUntil(() => StandIn.Engine.FindTappable("通信エラーダイアログ/Content/Buttons/OK") != null), game.Log.ToString());
				Assert.Contains(@"""通信に失敗しました。\n電波の良い場所で再度お試しください。\n\n\nエラーコード: 99-1""", StandIn.Engine.Tree());
				game.Tap("通信エラーダイアログ/Content/Buttons/OK");
				Assert.True(game.RunUntil(() => game.Scene<app.scene.title.Scene>() != null), game.Log.ToString());
				Assert.True(game.RunUntil(() => StandIn.Engine.Tree().Contains("\"ただいまメンテナンス中です。\"")), StandIn.Engine.Tree());
			}
		}

		// res codes -> the game's error classes: a plain one with the server's msg, 31 with its msg for the dialog,
		// 701 which makes App.apiManager hold the next request for the base JSON's retry time (rs)
		[Fact]
		public void ServerRefusalsBecomeTheGamesErrors()
		{
			using (var game = new Game(server => server.RetrySeconds = 5))
			{
				var pid = game.Login();

				var shortOfDrops = Assert.IsType<ドロップ不足>(game.Call(ApiCatalog.ドロップ交換(1, "3,3,3,0,0,0")).error);
				Assert.Equal((5, 706, "drops short"), (shortOfDrops.apiId, shortOfDrops.errorCode, shortOfDrops.detail));

				// A player id one past the logged-in one has no account on the server; the real id
				// is put back before the next call.
				app.data.DataInterface.pid = pid + 1;
				Assert.IsType<ユーザ未登録>(game.Call(ApiCatalog.プレイヤー情報を取得()).error);
				app.data.DataInterface.pid = pid;

				var player = game.Server.FindPlayer(pid);
				var sk = player.Sk;
				// Changing the stored key makes the signature check fail; the original key is
				// restored so the following call can authenticate.
				player.Sk = "another key";
				Assert.IsType<API認証エラー>(game.Call(ApiCatalog.プレイヤー情報を取得()).error);
				player.Sk = sk;
				var asked = UnityEngine.Time.time;
				var (data, error) = game.Call(ApiCatalog.プレイヤー情報を取得());
				Assert.Null(error);
				// With RetrySeconds set to 5 the call is expected to take between 5 and 6 seconds
				// of game time: the hold plus at most a second of frames.
				Assert.InRange(UnityEngine.Time.time - asked, 5f, 6f);

				game.Server.MinimumAppVersion = "9.0.0";
				var tooOld = game.Call(ApiCatalog.ログイン()).error as アカバン及びクライアントバージョンエラー;
				Assert.Equal("最新のアプリに更新してください。", tooOld?.msg);
			}
		}

		// no answer, an HTTP error, a page that is not JSON, an answer too late: HttpRequest's and SignaturedApi's errors
		[Fact]
		public void TransportFailuresBecomeTheGamesErrors()
		{
			using (var game = new Game())
			{
				game.Login();
				var api = app.data.DataInterface.setting.pabase.api;

				// Pointing the API base at the image URL makes the request reach a server path
				// that answers 404.
				app.data.DataInterface.setting.pabase.api = game.Server.ImageUrl;
				var notFound = game.Call(ApiCatalog.プレイヤー情報を取得()).error;
				Assert.Equal(404, Assert.IsType<HttpError>(notFound).errorCode);

				app.data.DataInterface.setting.pabase.api = game.Server.WebUrl;
				Assert.IsType<JSONパースエラー>(game.Call(ApiCatalog.プレイヤー情報を取得()).error);
				app.data.DataInterface.setting.pabase.api = api;

				// Port 0 lets the system pick a free port; the listener accepts connections but
				// never reads or answers.
				var silent = new System.Net.Sockets.TcpListener(System.Net.IPAddress.Loopback, 0);   // connects, never answers
				silent.Start();
				// The API host now maps to the silent listener, and the request path and Host
				// header are kept.
				StandIn.Engine.HostMap[GameServer.Server.ApiHost] = silent.LocalEndpoint.ToString();
				Exception timedOut = null;
				ApiCatalog.プレイヤー情報を取得().Subscribe(_ => { }, e => timedOut = e);
				Assert.True(game.RunUntil(() => StandIn.Engine.Tree().Contains("通信中ダイアログ [")), game.Log.ToString());   // HttpManager, after 1 s
				// The wait is allowed 15 seconds of game time for the request to time out.
				Assert.True(game.RunUntil(() => timedOut != null, 15f));
				Assert.True(game.RunUntil(() => !StandIn.Engine.Tree().Contains("通信中ダイアログ [")));
				silent.Stop();
				Assert.IsType<TimeoutException>(Assert.IsType<タイムアウト>(timedOut).exception);

				// The host map points at the real server again, which is then stopped, so the
				// connection itself fails.
				StandIn.Engine.HostMap[GameServer.Server.ApiHost] = game.Server.Address;
				game.Server.Stop();
				Assert.IsType<システムネットワークエラー>(game.Call(ApiCatalog.プレイヤー情報を取得()).error);
			}
		}

		// the title's base-JSON download (DownloadSettings) maps its failure too, and tries again after the dialog's OK
		[Fact]
		public void TheBaseJsonDownloadTriesAgainAfterTheErrorDialog()
		{
			using (var game = new Game())
			{
				// The port is kept so the server can start again on the same address the base URL
				// already names.
				var port = game.Server.Port;
				game.Server.Stop();
				game.Boot();
				Assert.True(game.RunUntil(() => StandIn.Engine.FindTappable("通信エラーダイアログ/Content/Buttons/OK") != null), game.Log.ToString());
				Assert.Contains("エラーコード: 101-0", StandIn.Engine.Tree());

				game.Server.Start(port);
				game.Tap("通信エラーダイアログ/Content/Buttons/OK");
				Assert.True(game.RunUntil(() => StandIn.Engine.FindTappable("同意する") != null), game.Log.ToString());
			}
		}
	}
}
