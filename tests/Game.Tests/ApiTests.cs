using System;
using System.Linq;
using app.web.api;
using app.web.api.error;
using Xunit;

namespace Game.Tests
{
	public class ApiTests
	{
		[Fact]
		public void LoginThenPlayerDataGivesTheServersPlayer()
		{
			using (var game = new Game())
			{
				var pid = game.Login();
				var player = game.Server.FindPlayer(pid);
				player.Name = "テスト";
				player.Rank = 42;
				player.Drops = new[] { 1, 2, 3, 4, 5, 6 };
				player.Stamps[1001] = 3;

				var (data, error) = game.Call(ApiCatalog.プレイヤー情報を取得());

				Assert.Null(error);
				Assert.Equal("テスト", data.name);
				Assert.Equal(42, data.lv);
				Assert.Equal(player.Drops, data.drop);
				Assert.Equal(3, data.tre["1001"]);
				Assert.Equal(player.Leader, data.lc);
				Assert.Equal(player.Mails.Count, data.mcnt);
			}
		}

		[Fact]
		public void ARefusedLoginShowsTheErrorDialogWhoseOkGoesBackToTheTitle()
		{
			using (var game = new Game())
			{
				game.StartToTitle();
				game.Server.Maintenance = true;
				game.Tap("_startButton");

				Assert.True(game.RunUntil(() => StandIn.Engine.FindTappable("通信エラーダイアログ/Content/Buttons/OK") != null), game.Log.ToString());
				Assert.Contains(@"""通信に失敗しました。\n電波の良い場所で再度お試しください。\n\n\nエラーコード: 99-1""", StandIn.Engine.Tree());
				game.Tap("通信エラーダイアログ/Content/Buttons/OK");
				Assert.True(game.RunUntil(() => game.Scene<app.scene.title.Scene>() != null), game.Log.ToString());
				Assert.True(game.RunUntil(() => StandIn.Engine.Tree().Contains("\"ただいまメンテナンス中です。\"")), StandIn.Engine.Tree());
			}
		}
	}
}
