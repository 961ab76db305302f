/*
 * Tests the drop exchange menu: buying a dungeon or a wallpaper with drops, refusals on the client
 * and on the server, the guest case, and saving the wallpaper PNG. Open starts the main game, puts
 * the given drop counts on the server's only player and opens the menu on one tab. Header and Row
 * read the screen, and the tests then check the server's Drops and Exchanged lists. Drop arrays
 * are given in the header's order: red, blue, green, yellow, purple, rainbow.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using DropMenu = app.scene.maingame.menu.drop.Menu;
using DropRow = app.scene.maingame.menu.drop.ListViewItem;
using static Game.Tests.Game;

namespace Game.Tests
{
	public class DropMenuTests
	{
		// the header's drop counts: red, blue, green, yellow, purple, rainbow
		static int[] Header() => app.scene.maingame.Scene.instance.GetComponentsInChildren<app.scene.maingame.header.DropCountDrawer>().Select(d => d.dropCount).ToArray();

		/// <summary>
		/// Single throws unless exactly one row has this name text.
		/// </summary>
		static DropRow Row(DropMenu menu, string name) => menu.GetComponentsInChildren<DropRow>().Single(r => r.transform.Find("_nameText").GetComponent<Text>().text == name);

		/// <summary>
		/// GameObject.Find looks only at active objects, so a hidden dialog counts as absent.
		/// </summary>
		static bool Dialog(string name) => GameObject.Find(name) != null;

		// the main game with these drops on the server, the drop menu open (it takes the drops from the server) on a tab
		static DropMenu Open<TTab>(Game game, params int[] drops) where TTab : app.scene.maingame.menu.drop.TabPage
		{
			// The player exists only after the main game starts, so its drops are set afterwards
			// but before the footer opens the menu.
			game.MainGame();
			game.Server.Players.Single().Drops = drops;
			var menu = game.Footer<DropMenu>(2);
			// The menu builds its tabs later, so the tab search waits for them.
			Assert.True(game.RunUntil(() => menu.GetComponentInChildren<app.scene.maingame.menu.drop.TabPages>() != null), "no tabs\n" + game.Log);
			game.Tap(menu.GetComponentInChildren<TTab>(), "_tabButton");
			return menu;
		}

		[Fact]
		public void ExchangeTakesThePriceFromTheHeadersDropsAndTheServerMarksTheAwardOwned()
		{
			using (var game = new Game())
			{
				// The exchange leaves 1,0,0,0,0,0, so the dungeon costs 5 of each colour and 1
				// rainbow, and the extra red is left over.
				var menu = Open<app.scene.maingame.menu.drop.dungeon.TabPage>(game, 6, 5, 5, 5, 5, 1);
				Assert.Equal(new[] { 6, 5, 5, 5, 5, 1 }, Header());
				var row = Row(menu, "レーダーダンジョン");
				// The shade is off while the drops cover the price.
				Assert.False(Active(row, "_shade"));

				game.Tap(row, "_button");
				game.Answer("確認ダイアログ", "Yes");
				game.Answer("成功ダイアログ", "OK");

				var player = game.Server.Players.Single();
				// Id 11 is the dungeon award; the server records it as exchanged and the client
				// then lists it as free.
				Assert.Contains(11, player.Exchanged);
				Assert.Equal(new[] { 1, 0, 0, 0, 0, 0 }, player.Drops);
				Assert.Equal(new[] { 1, 0, 0, 0, 0, 0 }, Header());
				Assert.True(app.data.drop.award.Manager.isFree(11));
			}
		}

		[Fact]
		public void TooFewDropsAreRefusedBeforeTheServerIsAskedAndAWallpaperShowsItsPreview()
		{
			using (var game = new Game())
			{
				// Red and green are 4, one short of the 5 needed, so the row is shaded.
				var menu = Open<app.scene.maingame.menu.drop.dungeon.TabPage>(game, 4, 5, 4, 5, 5, 1);
				var row = Row(menu, "レーダーダンジョン");
				Assert.True(Active(row, "_shade"));
				game.Tap(row, "_button");
				// Two seconds pass with no confirmation dialog: the tap is refused on the client.
				game.Run(2f);
				Assert.False(Dialog("確認ダイアログ"));

				game.Tap(menu.GetComponentInChildren<app.scene.maingame.menu.drop.wallpaper.TabPage>(), "_tabButton");
				game.Tap(Row(menu, "壁紙 ドラゴン"), "_button");
				Assert.True(game.RunUntil(() => Dialog("壁紙プレビュー")), "no preview\n" + game.Log + StandIn.Engine.Tree());
				var preview = Object.FindObjectOfType<app.scene.maingame.menu.drop.wallpaper.Preview>();
				// The preview body shows the message for too few drops.
				Assert.Equal(global::Messages.GetMessage("交換ドロップ数不足/文言"), preview.transform.Find("_body").GetComponent<Text>().text);

				var player = game.Server.Players.Single();
				Assert.Empty(player.Exchanged);
				Assert.Equal(new[] { 4, 5, 4, 5, 5, 1 }, player.Drops);
				// The log never shows an exchange request, so the server was not asked.
				Assert.DoesNotContain("交換: 実行", game.Log.ToString());
			}
		}

		[Fact]
		public void DropsTheServerNoLongerHasAreRefusedThereWithTheErrorDialogAndTheTitle()
		{
			using (var game = new Game())
			{
				var menu = Open<app.scene.maingame.menu.drop.dungeon.TabPage>(game, 5, 5, 5, 5, 5, 1);
				// The menu has already read 5,5,5,5,5,1; now the server has only 4 purple, so only
				// the server can refuse.
				game.Server.Players.Single().Drops = new[] { 5, 5, 5, 5, 4, 1 };    // spent elsewhere since the menu took them
				game.Tap(Row(menu, "レーダーダンジョン"), "_button");
				game.Answer("確認ダイアログ", "Yes");
				// Waits both for the error dialog and for the exchange request object to be gone.
				Assert.True(game.RunUntil(() => Dialog("通信エラーダイアログ") && Object.FindObjectOfType<app.scene.maingame.menu.drop.request.Exchange>() == null), "the exchange stays\n" + game.Log);
				game.Answer("通信エラーダイアログ", "OK");
				Assert.True(game.RunUntil(() => game.Scene<app.scene.title.Scene>() != null), "no title\n" + game.Log);
				Assert.Empty(game.Server.Players.Single().Exchanged);
				Assert.Contains("API失敗: pr_exchange_drop エラーコード: 706", game.Log.ToString());    // ドロップ不足
			}
		}

		[Fact]
		public void AGuestIsAskedToLinkToPadBeforeExchangingForADungeon()
		{
			// With guests enabled the player is a guest, and the exchange stops at the PAD link
			// dialog.
			using (var game = new Game(server => server.Guests = true))
			{
				var menu = Open<app.scene.maingame.menu.drop.dungeon.TabPage>(game, 5, 5, 5, 5, 5, 1);
				game.Tap(Row(menu, "レーダーダンジョン"), "_button");
				game.Answer("パズドラと連動しよう", "OK");
				Assert.False(Dialog("確認ダイアログ"));
				Assert.Empty(game.Server.Players.Single().Exchanged);
			}
		}

		[Fact]
		public void AWallpaperExchangeSavesThePngInThePicturesFolderAndAnOwnedOneDownloadsAgain()
		{
			using (var game = new Game())
			{
				// Exactly the wallpaper's price, so the header drops to all zeros.
				var menu = Open<app.scene.maingame.menu.drop.wallpaper.TabPage>(game, 3, 3, 3, 0, 0, 0);
				var row = Row(menu, "壁紙 レーダー");
				Assert.False(Active(row, "_receivedImage"));
				var file = Path.Combine(StandIn.Android.PicturesDir, "wallpaper_1.png");

				game.Tap(row, "_button");
				game.Answer("確認ダイアログ", "Yes");
				game.Answer("壁紙保存", "Yes");
				game.Answer("壁紙保存完了", "OK");
				Assert.Contains(1, game.Server.Players.Single().Exchanged);
				Assert.Equal(new[] { 0, 0, 0, 0, 0, 0 }, Header());
				Assert.True(Active(row, "_receivedImage"));
				var png = File.ReadAllBytes(file);
				// The file must start with the PNG signature.
				Assert.Equal(new byte[] { 0x89, (byte)'P', (byte)'N', (byte)'G' }, png.Take(4));
				// After the 8-byte signature and the IHDR chunk's 4-byte length and 4-byte type,
				// bytes 16 to 19 hold the width, big-endian.
				Assert.Equal(72, png[16] << 24 | png[17] << 16 | png[18] << 8 | png[19]);    // IHDR width: the server's wallpaper

				File.Delete(file);
				// An owned wallpaper skips the confirmation and goes straight to saving, and
				// Exchanged stays at one entry.
				game.Tap(row, "_button");
				game.Answer("壁紙保存", "Yes");
				game.Answer("壁紙保存完了", "OK");
				Assert.True(File.Exists(file));
				Assert.Single(game.Server.Players.Single().Exchanged);

				// With the server stopped the download fails; the check then waits for the error
				// dialog and for the download request object to be gone.
				game.Server.Stop();                                                 // a download that fails ends with the error dialog
				game.Tap(row, "_button");
				game.Answer("壁紙保存", "Yes");
				Assert.True(game.RunUntil(() => Dialog("通信エラーダイアログ") && Object.FindObjectOfType<app.scene.maingame.menu.drop.wallpaper.request.Download>() == null), "the download stays\n" + game.Log);
			}
		}
	}
}
