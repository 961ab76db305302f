/*
 * Each test starts a Game, reaches the main game or menu, then taps, presses back or changes the
 * phone's state, and waits with RunUntil. Dialogs are found through the printed scene tree, by
 * their name next to an app.ui.dialog.parts.Frame entry. Phone settings changed by a test are set
 * back in a finally block whatever the outcome. The day change is triggered by moving the server
 * time one day past the client's clock.
 */
using System.Linq;
using app.scene.maingame.menu;
using UnityEngine;
using Xunit;
using static Game.Tests.Game;

namespace Game.Tests
{
	// The main game's shell: header, footer, menu stack, back key, the phone-state watchers and the day change.
	public class ShellTests
	{
		[Fact]
		public void TheHeaderShowsThePlayersNameRankAndDropsFromTheServer()
		{
			// The server starts the player with these six drop counts, the last of which is 120.
			using (var game = new Game(server => server.StartDrops = new[] { 1, 22, 3, 45, 5, 120 }))
			{
				var header = game.StartToMainGame().header;
				var player = Assert.Single(game.Server.Players);
				Assert.True(game.RunUntil(() => Text(header.playerInfomation, "_playerNameText") == player.Name), StandIn.Engine.Tree());
				Assert.Equal(player.Rank.ToString(), Text(header.playerInfomation, "_playerRankText"));
				// Each DropCountDrawer's count must match the player's drops in order.
				Assert.Equal(player.Drops, header.dropsView.GetComponentsInChildren<app.scene.maingame.header.DropCountDrawer>().Select(d => d.dropCount));
				game.Run(1f); // 120 drops: the count's max effect runs on the drops view
				Assert.DoesNotContain("at app.scene.maingame.header", game.Log.ToString());
			}
		}

		[Fact]
		public void EachFooterButtonOpensItsMenu()
		{
			using (var game = new Game())
			{
				var scene = game.StartToMainMenu();
				Assert.Equal(6, scene.footer.menuBar.GetComponentsInChildren<app.scene.maingame.footer.FooterMenuButton>().Length);
				string[] titles = { "マップ", "トレジャー", "ドロップ", "助っ人", "コレクション", "その他" };
				// Buttons 1 to 5 come first and 0 last, so each tap changes the menu and the map
				// is open at the end.
				foreach (var i in new[] { 1, 2, 3, 4, 5, 0 })
				{
					game.Tap("FooterMenuButton#" + i);
					// The last Menu under the menu manager is the one just opened, and its title
					// must match while the manager is idle.
					Assert.True(game.RunUntil(() => NewestMenuTitle(scene) == titles[i] && !scene.menuManager.isBusy), titles[i] + "\n" + game.Log);
				}
				Assert.IsType<app.scene.maingame.menu.map.Menu>(scene.currentMenu);
			}
		}

		[Fact]
		public void TheBackKeyAnswersTheOpenDialogBeforeTheMenu()
		{
			using (var game = new Game())
			{
				game.StartToMainGame();
				Assert.True(game.RunUntil(() => Dialog("ようこそダイアログ")), game.Log.ToString());
				// Back with the welcome dialog open leaves that dialog and opens no title confirm.
				game.Back();
				game.Run(1f);
				Assert.True(Dialog("ようこそダイアログ"));
				Assert.False(Dialog("タイトルに戻る確認"));
				game.Tap("OK");
				Assert.True(game.RunUntil(() => Dialog("パズドラ連動完了")), game.Log.ToString());
				game.Tap("OK");
				Assert.True(game.RunUntil(() => !game.DialogOpen), game.Log.ToString());
				// With no dialog open, back asks whether to return to the title.
				game.Back();
				Assert.True(game.RunUntil(() => Dialog("タイトルに戻る確認")), game.Log.ToString());
				game.Tap("Yes");
				Assert.True(game.RunUntil(() => game.Scene<app.scene.title.Scene>() != null), game.Log.ToString());
			}
		}

		[Fact]
		public void ASubMenuGoesBackOnTheBackKeyAndAFooterMenuReplacesTheStack()
		{
			using (var game = new Game())
			{
				var scene = game.StartToMainMenu();
				var menus = scene.menuManager;
				game.Footer<app.scene.maingame.menu.others.Menu>(5);
				game.TapRow("その他"); // a sub-menu over the others menu
				// While the sub-menu is on top, prevMenu holds the others menu.
				Assert.True(game.RunUntil(() => menus.prevMenu is app.scene.maingame.menu.others.Menu && !menus.isBusy), game.Log.ToString());
				game.Back();
				Assert.True(game.RunUntil(() => scene.currentMenu is app.scene.maingame.menu.others.Menu && menus.prevMenu == null && !menus.isBusy), game.Log.ToString());
				Assert.False(Dialog("タイトルに戻る確認"));
				game.TapRow("その他");
				Assert.True(game.RunUntil(() => menus.prevMenu is app.scene.maingame.menu.others.Menu && !menus.isBusy), game.Log.ToString());
				game.Tap("FooterMenuButton#0");
				Assert.True(game.RunUntil(() => scene.currentMenu is app.scene.maingame.menu.map.Menu && menus.prevMenu == null && !menus.isBusy), game.Log.ToString());
				// Counting inactive menus too, only one Menu is left, so the footer tap cleared
				// the stack rather than hiding it.
				Assert.Single(menus.GetComponentsInChildren<Menu>(true));
			}
		}

		// InterruptionCheck: each phone state the game refuses opens its dialog, which goes once the phone is mended.
		[Theory]
		[InlineData("拒否アプリ検出")]
		[InlineData("不正な位置情報")]
		[InlineData("位置情報の設定")]
		[InlineData("パーミッション有効化待ち")]
		public void APhoneStateTheGameRefusesOpensItsDialogUntilMended(string dialog)
		{
			using (var game = new Game())
			{
				game.StartToMainMenu();
				try
				{
					Phone(dialog, false);
					Assert.True(game.RunUntil(() => Dialog(dialog)), game.Log.ToString());
					Phone(dialog, true);
					// The refused-app dialog closes without a tap once mended; the other three
					// need OK.
					if (dialog != "拒否アプリ検出") game.Tap("OK");
					Assert.True(game.RunUntil(() => !Dialog(dialog)), game.Log.ToString());
				}
				finally { Phone(dialog, true); }
			}
		}

		[Fact]
		public void WithBluetoothOffTheBeaconWaitEndsInTheBluetoothDialog()
		{
			using (var game = new Game())
			{
				// Bluetooth is turned off before the start, so the beacon wait during start-up
				// meets it.
				StandIn.Android.BluetoothEnabled = false;
				try
				{
					game.StartToMainGame();
					Assert.True(game.RunUntil(() => Dialog("Bluetooth状態異常")), game.Log.ToString());
				}
				finally { StandIn.Android.BluetoothEnabled = true; }
			}
		}

		[Fact]
		public void ThePadDayChangingInTheMainGameTakesTheDayChangeDialogToTheTitle()
		{
			using (var game = new Game())
			{
				var board = game.StartToMainMenu().footer.messageBoard;
				Assert.False(Dialog("日付変更"));
				Assert.Equal("今日もサーチしてドロップを集めよう！", Text(board, "_message")); // the server's scroll message (smes)
				// Server time one day past the client's clock makes the main game see a day
				// change.
				briteren.framework.time.TimeManager.serverTime = Framework.clientTime.AddDays(1);
				Assert.True(game.RunUntil(() => Dialog("日付変更")), game.Log.ToString());
				Assert.True(game.RunUntil(() => Text(board, "_message") == "日付が変わりました。タイトルに戻ってください。", 60f)); // its next-day message (nsmes)
				game.Tap("OK");
				Assert.True(game.RunUntil(() => game.Scene<app.scene.title.Scene>() != null), game.Log.ToString());
			}
		}

		/// <summary>
		/// Looks for an object of this name that carries a Frame component in the scene tree text.
		/// </summary>
		static bool Dialog(string name) => StandIn.Engine.Tree().Contains(" " + name + " [app.ui.dialog.parts.Frame");

		static string NewestMenuTitle(app.scene.maingame.Scene scene)
		{
			var menus = scene.menuManager.GetComponentsInChildren<Menu>();
			// Returns null when the manager holds no active Menu; otherwise the title of the last
			// one.
			return menus.Length == 0 ? null : Text(menus[menus.Length - 1].GetComponentInChildren<MenuTitle>(), "_text");
		}

		static void Phone(string dialog, bool mended)
		{
			// When mended is false the phone enters the refused state, and when true it is mended;
			// names outside the four cases change nothing.
			switch (dialog)
			{
				case "拒否アプリ検出": if (mended) StandIn.Android.RunningApps.Remove("com.example.fakegps"); else StandIn.Android.RunningApps.Add("com.example.fakegps"); break;
				case "不正な位置情報": StandIn.Android.MockLocation = !mended; break;
				case "位置情報の設定": StandIn.Android.LocationEnabled = mended; break;
				case "パーミッション有効化待ち": StandIn.Android.GrantAll = mended; break;
			}
		}
	}
}
