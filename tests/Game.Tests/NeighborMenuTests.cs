/*
 * Tests the neighbour menu, footer button 3, against the test server's neighbour list. Neighbours
 * are seeded through the Game constructor's server hook, and rows are matched by the text of
 * _playerNameText. Search drives the update button through its confirm dialog. It waits until the
 * server counted a new search, the request component is gone, the menu is idle and the content
 * exists. The tests cover the list and the update's wait, using and unusing a helper, and the
 * five-helper limit.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using NeighborMenu = app.scene.maingame.menu.neighbor.Menu;
using NeighborRow = app.scene.maingame.menu.neighbor.ListViewItem;
using static Game.Tests.Game;

namespace Game.Tests
{
	public class NeighborMenuTests
	{
		/// <summary>
		/// For example, Seed(2) gives pid 300000002, name 助っ人2, rank 20 and leader 2.
		/// </summary>
		static GameServer.NeighborSeed Seed(int i) => new GameServer.NeighborSeed { Pid = 300000000 + i, Name = "助っ人" + i, Rank = 10 * i, LeaderId = i };

		/// <summary>
		/// Adds seeds 1 through count to ExtraNeighbors before the game starts.
		/// </summary>
		static Game WithNeighbors(int count) => new Game(server => server.ExtraNeighbors.AddRange(Enumerable.Range(1, count).Select(Seed)));

		static string[] Names(NeighborMenu menu) => menu.GetComponentsInChildren<NeighborRow>().Select(r => Text(r, "_playerNameText")).ToArray();

		static NeighborRow Row(NeighborMenu menu, string name) => menu.GetComponentsInChildren<NeighborRow>().SingleOrDefault(r => Text(r, "_playerNameText") == name);

		static app.scene.maingame.menu.neighbor.MenuContent Content(NeighborMenu menu) => menu.GetComponentInChildren<app.scene.maingame.menu.neighbor.MenuContent>();

		// the update button: confirm, the server's search, the menu shows its list
		static void Search(Game game, NeighborMenu menu)
		{
			var searches = game.Server.Players.Single().NeighborSearchCount;
			game.Tap(Content(menu), "updateButtonAnchor/Button/_button");
			game.Answer("助っ人更新確認", "Yes");
			Assert.True(game.RunUntil(() => game.Server.Players.Single().NeighborSearchCount > searches && menu.GetComponent<app.scene.maingame.menu.neighbor.request.Serach>() == null
				&& !menu.isBusy && Content(menu) != null), "no search\n" + game.Log);
		}

		[Fact]
		public void TheMenuListsTheSyncedNeighboursAndTheUpdateShowsTheServersNewListThenWaits()
		{
			using (var game = new Game(server => { server.ExtraNeighbors.AddRange(new[] { Seed(1), Seed(2) }); server.ExtraNeighbors[1].LeaderId = 99; }))    // 助っ人2's leader is no card of the master's
			{
				game.MainGame();
				var menu = game.Footer<NeighborMenu>(3);
				Assert.Equal(new[] { "助っ人1", "助っ人2" }, Names(menu));
				// Seed(2)'s rank of 20 is shown with the ランク prefix.
				Assert.Equal("ランク: 20", Text(Row(menu, "助っ人2"), "_playerRankText"));
				Assert.Equal("更新", Text(Content(menu), "updateButtonAnchor/Button/_text"));

				Search(game, menu);
				var player = game.Server.Players.Single();
				Assert.True(player.Neighbors.Count > 2);
				// After the update the menu lists exactly the server's neighbours, in the server's
				// order.
				Assert.Equal(player.Neighbors.Select(n => n.Name), Names(menu));
				Assert.Equal("現在 : " + player.Neighbors.Count + "/10", Text(Content(menu), "_listStatus"));
				Assert.Matches("^あと (1:00|0:5[0-9])$", Text(Content(menu), "updateButtonAnchor/Button/_text"));    // the server's 60 s
				// The button stays non-interactable while its countdown runs.
				Assert.False(Content(menu).transform.Find("updateButtonAnchor/Button/_button").GetComponent<Button>().interactable);
			}
		}

		[Fact]
		public void UseAndUnuseSetTheHelperOnTheServerAndInTheRow()
		{
			using (var game = WithNeighbors(2))
			{
				game.MainGame();
				var menu = game.Footer<NeighborMenu>(3);
				var row = Row(menu, "助っ人1");
				game.Tap(row, "_protectButton");
				var neighbor = game.Server.Players.Single().Neighbors.Single(n => n.Name == "助っ人1");
				Assert.True(game.RunUntil(() => neighbor.Used && row.transform.Find("_unProtectButton").gameObject.activeSelf && Text(row, "_usedExpiration") != ""), "not used\n" + game.Log);
				Assert.False(row.transform.Find("_protectButton").gameObject.activeSelf);
				// UsedLimit is yyMMddHHmmss, so the prefix 20 gives a four-digit year. With at
				// least an hour left the text shows whole hours mod 24, otherwise minutes mod 60;
				// for example, 4 h 59 min left gives あと 4 時間.
				var left = DateTime.ParseExact("20" + neighbor.UsedLimit, "yyyyMMddHHmmss", null) - DateTime.Now;
				Assert.Equal(left.TotalHours >= 1 ? "あと " + (int)left.TotalHours % 24 + " 時間" : "あと " + (int)left.TotalMinutes % 60 + " 分", Text(row, "_usedExpiration"));
				Assert.Equal(" <color=yellow>助っ人 : 1/5</color>", Text(Content(menu), "_usedStatus"));

				game.Tap(row, "_unProtectButton");
				game.Answer("助っ人解除", "Yes");
				// After the Unuse request finishes, the row is gone from the menu and the
				// neighbour from both the server and DataInterface.neighbors.
				Assert.True(game.RunUntil(() => Row(menu, "助っ人1") == null && menu.GetComponent<app.scene.maingame.menu.neighbor.request.Unuse>() == null), "row stays\n" + game.Log);
				Assert.Equal(new[] { "助っ人2" }, game.Server.Players.Single().Neighbors.Select(n => n.Name));
				Assert.Equal(new[] { "助っ人2" }, app.data.DataInterface.neighbors.Value.Select(n => n.name));
			}
		}

		[Fact]
		public void PastFiveHelpersTheLimitDialogShowsAndTheServerIsNotAsked()
		{
			using (var game = WithNeighbors(6))
			{
				game.MainGame();
				// Five of the six neighbours are marked used on the server for five hours, and the
				// search then syncs this to the menu.
				foreach (var n in game.Server.Players.Single().Neighbors.Take(5)) { n.Used = true; n.UsedLimit = DateTime.Now.AddHours(5).ToString("yyMMddHHmmss"); }
				var menu = game.Footer<NeighborMenu>(3);
				Search(game, menu);
				Assert.Equal(" <color=yellow>助っ人 : 5/5</color>", Text(Content(menu), "_usedStatus"));

				game.Tap(Row(menu, "助っ人6"), "_protectButton");
				game.Answer("助っ人上限", "OK");
				Assert.False(game.Server.Players.Single().Neighbors.Single(n => n.Name == "助っ人6").Used);
				// The log must not name pr_using_near_user at all after the limit dialog is
				// answered.
				Assert.DoesNotContain("pr_using_near_user", game.Log.ToString());
			}
		}
	}
}
