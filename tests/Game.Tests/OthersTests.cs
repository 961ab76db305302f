/*
 * Checks the others menu, footer button 5, built from the rows the server supplies. The first test
 * covers the row labels and what a link row, an action row and the generic dialog do. It also
 * opens a sub-menu whose data repair removes the download cache, and returns to the title. The
 * second test turns the music toggle off and goes to the title so the setting is saved. It then
 * boots again and checks that the setting and the muted BGM player are still there.
 */
using System.Linq;
using app.data;
using briteren.framework;
using briteren.framework.resource;
using Xunit;
using others = app.scene.maingame.menu.others;

namespace Game.Tests
{
	public class OthersTests
	{
		[Fact]
		public void TheOthersMenuShowsTheServersItemsAndTheirActions()
		{
			using (var game = new Game())
			{
				game.StartToMainMenu();
				var menu = game.Footer<others.Menu>(5);
				var labels = UnityEngine.Object.FindObjectsOfType<others.ListViewItem>().Select(r => r.transform.Find("_text").GetComponent<UnityEngine.UI.Text>().text);
				// The labels must come in exactly this order.
				Assert.Equal(new[] { "おしらせ", "メール", "オプション", "ヘルプ", "利用規約", "プライバシーポリシー", "キャンペーン", "サポート", "パズドラ連動", "その他" }, labels);

				game.TapRow("ヘルプ");                                               // a link
				Assert.Contains(StandIn.Engine.OpenedUrls, u => u.StartsWith("https://www.radar.example/www/help?lang=ja&t="));
				game.TapRow("おしらせ");                                             // an action: its dialog
				Assert.True(game.RunUntil(() => game.Shows("\"レーダーのおしらせです。\"")));
				game.Tap("OK");
				game.TapRow("キャンペーン");                                         // the generic dialog: its title and message from the row's param
				Assert.True(game.RunUntil(() => game.Shows("\"キャンペーン開催中\"") && game.Shows("\"期間中はドロップが出やすくなります。\"")), StandIn.Engine.Tree());
				game.Tap("OK");

				game.TapRow("その他");                                               // children: a sub-menu
				game.Menu<others.MenuItemMenu>();
				// The cache root exists before the repair, so its absence afterwards shows the
				// repair removed it.
				Assert.True(System.IO.Directory.Exists(DownloadCache.root));          // the start-up's downloads
				game.TapRow("データ修復");
				game.Tap("Yes");
				Assert.False(System.IO.Directory.Exists(DownloadCache.root));
				game.Back();
				// Back from the sub-menu returns to the same others menu instance.
				Assert.Same(menu, game.Menu<others.Menu>());

				game.TapRow("その他");
				game.TapRow("タイトルへ戻る");
				Assert.True(game.RunUntil(() => game.Scene<app.scene.title.Scene>() != null), game.Log.ToString());
			}
		}

		[Fact]
		public void BgmOffIsKeptOverARestartAndMutesTheBgm()
		{
			using (var game = new Game())
			{
				game.StartToMainMenu();
				game.Footer<others.Menu>(5);
				game.TapRow("オプション");
				game.Tap("OptionItem/_slideToggle/_thumb#0");                       // 音楽
				Assert.True(game.RunUntil(() => !DataInterface.optionSettings.Value.enableBgm), game.Log.ToString());
				// Only the BGM player is muted; SE stays at full volume.
				Assert.Equal(0f, Managers.soundManager.getPlayer("BGM").volume);
				Assert.Equal(1f, Managers.soundManager.getPlayer("SE").volume);
				game.Tap("OK");
				game.TapRow("その他");
				game.TapRow("タイトルへ戻る");                                         // the scene change saves
				Assert.True(game.RunUntil(() => game.Scene<app.scene.title.Scene>() != null));

				// Boot restarts the app within the same Game, so the setting must come back from
				// what was saved.
				game.Boot();
				Assert.True(game.RunUntil(() => game.Scene<app.scene.title.Scene>() != null));
				Assert.False(DataInterface.optionSettings.Value.enableBgm);
				Assert.Equal(0f, Managers.soundManager.getPlayer("BGM").volume);
			}
		}
	}
}
