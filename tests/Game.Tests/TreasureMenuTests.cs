/*
 * Checks the treasure menu, footer button 1, and its code list against the test server. Stamps set
 * on the server player show after the main game restarts, and each stamp image's request is
 * counted through the server's log hook. The code list reads the server's codes when it opens, so
 * a code added later needs a back and a reopen. OpenCodeList starts the main game itself, so it
 * opens a test.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using TreasureMenu = app.scene.maingame.menu.treasure.Menu;
using TreasureRow = app.scene.maingame.menu.treasure.ListViewItem;
using CodeMenu = app.scene.maingame.menu.treasure.qr.Menu;
using CodeRow = app.scene.maingame.menu.treasure.qr.ListViewItem;
using static Game.Tests.Game;

namespace Game.Tests
{
	public class TreasureMenuTests
	{
		static CodeMenu OpenCodeList(Game game)
		{
			game.MainGame();
			game.Footer<TreasureMenu>(1);
			game.Tap("_showQrCodeTreasureButton");
			var scene = app.scene.maingame.Scene.instance;
			// Waits until the code menu is current and the menu manager is idle.
			Assert.True(game.RunUntil(() => scene.currentMenu is CodeMenu && !scene.menuManager.isBusy), "no code list\n" + game.Log);
			return (CodeMenu)scene.currentMenu;
		}

		[Fact]
		public void TreasureMenuListsTheAwardsWithTheStampsTheServerHoldsAndTheEventsExpiry()
		{
			// Collects each line the server logs, so image requests can be counted.
			var requests = new System.Collections.Concurrent.ConcurrentQueue<string>();
			using (var game = new Game(server => server.Log = requests.Enqueue))
			{
				game.StartToMainGame();
				var player = game.Server.Players.Single();
				player.Stamps[1] = 2;
				player.Stamps[11] = 1;
				// Stamps set on the server after the first start are only shown after the restart.
				game.MainGame(restart: true);
				var menu = game.Footer<TreasureMenu>(1);
				var rows = menu.GetComponentsInChildren<TreasureRow>();
				// Waits until the first stamp slot of every row has a sprite.
				Assert.True(game.RunUntil(() => rows.All(r => r.transform.Find("_stamps[0]").GetComponent<Image>().sprite != null)), "stamps not loaded\n" + game.Log);

				Assert.Equal(GameServer.Master.TreasureAwards.Select(a => a.Name), rows.Select(r => Text(r, "_itemName")));
				var fire = rows[0];
				var stamps = Enumerable.Range(0, 10).Select(i => fire.transform.Find("_stamps[" + i + "]")).ToList();
				// The first row shows three slots: the two stamps held load the on image and the
				// third the off image.
				Assert.Equal(3, stamps.Count(s => s.gameObject.activeSelf));
				// each stamp loads its own image (the images are blank): two "on", one "off"
				Assert.Equal(2, requests.Count(r => r.Contains("GET /img/taid/0001_on.png")));
				Assert.Equal(1, requests.Count(r => r.Contains("GET /img/taid/0001_off.png")));
				Assert.False(Active(fire, "_special"));
				Assert.False(Active(fire, "_timeLimitPanel"));

				var festival = rows.Single(r => Text(r, "_itemName") == "イベントの宝珠");
				Assert.True(Active(festival, "_special"));
				Assert.True(Active(festival, "_timeLimitPanel"));
				// EventFinish is yyMMddHHmmss, and the days left are truncated; for example, 6.9
				// days shows あと6日.
				var left = DateTime.ParseExact("20" + GameServer.Master.EventFinish, "yyyyMMddHHmmss", null) - DateTime.Now;
				Assert.Equal("あと" + (int)left.TotalDays + "日", Text(festival, "_timeLimit"));
			}
		}

		[Fact]
		public void CodeListShowsTheServersCodesOrTheEmptyMessageAndThePreviewShowsTheCodeAsAQrImage()
		{
			using (var game = new Game())
			{
				var menu = OpenCodeList(game);
				// A new player has no codes, so there are no rows and the empty message shows.
				Assert.Empty(menu.GetComponentsInChildren<CodeRow>());
				Assert.True(Active(menu.GetComponentInChildren<app.scene.maingame.menu.treasure.qr.MenuContent>(), "_emptyMessage"));

				var code = new GameServer.Player.PxCode { StampType = 31, Code = "PX0000CAFE", Got = DateTime.Now, Expires = DateTime.Now.AddDays(7) };
				game.Server.Players.Single().PxCodes.Add(code);
				game.Back();
				game.Tap("_showQrCodeTreasureButton");
				menu = game.Menu<CodeMenu>();
				var row = menu.GetComponentsInChildren<CodeRow>().Single();
				Assert.Equal("パズドラクロス連動コード", Text(row, "_itemName"));
				Assert.False(Active(row, "_shade"));
				// Only the minute is padded to two digits; for example, 9:05 and not 09:05.
				Assert.EndsWith(code.Got.Year + "/" + code.Got.Month + "/" + code.Got.Day + " " + code.Got.Hour + ":" + code.Got.Minute.ToString("D2") + "頃", Text(row, "_getAt"));
				Assert.False(Active(menu.GetComponentInChildren<app.scene.maingame.menu.treasure.qr.MenuContent>(), "_emptyMessage"));

				game.Tap("_previewButton");
				Assert.True(game.RunUntil(() => UnityEngine.Object.FindObjectOfType<app.scene.maingame.menu.treasure.QRPreview>() != null), "no QR dialog\n" + game.Log + StandIn.Engine.Tree());
				var preview = UnityEngine.Object.FindObjectOfType<app.scene.maingame.menu.treasure.QRPreview>();
				Assert.Equal(code.Code, Text(preview, "_codeText"));
				var texture = preview.transform.Find("_previewImage").GetComponent<Image>().sprite.texture;
				// The texture's pixels are flattened into RGBA bytes for ZXing; decoding them must
				// give back the code.
				var rgba = texture.GetPixels32().SelectMany(p => new[] { p.r, p.g, p.b, p.a }).ToArray();
				var read = new ZXing.BarcodeReaderGeneric().Decode(new ZXing.RGBLuminanceSource(rgba, texture.width, texture.height, ZXing.RGBLuminanceSource.BitmapFormat.RGBA32));
				Assert.Equal(code.Code, read?.Text);
				Assert.Contains(code.Expires.Month + "/" + code.Expires.Day, Text(preview, "_expirationText"));

				// the code's award ends while the list is open: its row hides
				app.data.DataInterface.masterData.treasureAwardMaster.Single(a => a.taid == 31).finish = Framework.clientTime;
				// A tenth of a second lets the list react to the award's new finish time.
				game.Run(0.1f);
				Assert.False(row.gameObject.activeSelf);
			}
		}
	}
}
