/*
 * Tests the mail list reached from the others menu: reading, receiving and deleting a mail, the
 * limit dialog at 100 mails and the empty message. The first start gives the player two mails on
 * the server, and each step is checked both on the server's player and on screen. OpenMail holds
 * the taps shared by both tests.
 */
using System.Linq;
using Xunit;
using mail = app.scene.maingame.menu.mail;
using others = app.scene.maingame.menu.others;

namespace Game.Tests
{
	public class MailTests
	{
		/// <summary>
		/// The id used to look up the one player the start creates on the server.
		/// </summary>
		const int Pid = 100000001;

		static void OpenMail(Game game)
		{
			game.Footer<others.Menu>(5);
			game.TapRow("メール");
			game.Menu<mail.Menu>();
		}

		[Fact]
		public void ReadReceiveAndDeleteAMail()
		{
			using (var game = new Game())
			{
				game.StartToMainMenu();
				OpenMail(game);
				var player = game.Server.FindPlayer(Pid);
				// Rows are compared in order by the subject of each row's mail.
				Assert.Equal(new[] { "はじめてのプレゼント", "ようこそ" }, UnityEngine.Object.FindObjectsOfType<mail.ListViewItem>().Select(i => i._mail.件名));

				game.TapRow("はじめてのプレゼント");                                 // read
				Assert.True(game.RunUntil(() => game.Shows("\"ドロップをプレゼントします。\"")), game.Log.ToString());
				// Offered is 1 once the mail has been read and 2 once its attachment has been
				// received.
				Assert.Equal(1, player.Mails[2].Offered);
				game.Tap("受け取る");
				game.Tap("Yes");                                                   // receive
				Assert.True(game.RunUntil(() => game.Shows("メール添付アイテム受け取り成功 [")), game.Log.ToString());
				// The gift is 3 of each colour and no rainbow, and the client's red count follows.
				Assert.Equal(new[] { 3, 3, 3, 3, 3, 0 }, player.Drops);
				Assert.Equal(2, player.Mails[2].Offered);
				Assert.Equal(3, app.data.DataInterface.drops.Value[app.data.Drop.Type.Red]);
				game.Tap("OK");

				game.TapRow("ようこそ");
				game.Tap("削除");
				game.Tap("Yes");                                                   // delete
				Assert.True(game.RunUntil(() => UnityEngine.Object.FindObjectsOfType<mail.ListViewItem>().Length == 1), game.Log.ToString());
				// Deleting mail 1 leaves only mail 2 on the server.
				Assert.Equal(new[] { 2 }, player.Mails.Keys);
			}
		}

		[Fact]
		public void TheListShowsTheLimitPast100AndTheEmptyMessageWithNone()
		{
			// 98 extra mails plus the start's 2 make 100, which brings up the limit dialog.
			using (var game = new Game(server => server.ExtraMails.AddRange(Enumerable.Range(1, 98).Select(i => new GameServer.MailSeed { Subject = "おしらせ" + i, Body = "本文" }))))
			{
				game.StartToMainMenu();
				OpenMail(game);
				Assert.True(game.RunUntil(() => game.Shows("メール受け取り上限 [")), game.Log.ToString());
				Assert.Equal(100, UnityEngine.Object.FindObjectsOfType<mail.ListViewItem>().Length);
				Assert.False(game.Shows("EmptyMessage"));
				game.Tap("OK");

				// The mails are cleared on the server, so reopening the list must fetch from the
				// server again to show the empty message.
				game.Server.FindPlayer(Pid).Mails.Clear();
				game.Back();
				game.Menu<others.Menu>();
				game.TapRow("メール");
				game.Menu<mail.Menu>();
				Assert.True(game.RunUntil(() => game.Shows("EmptyMessage")), StandIn.Engine.Tree());
				Assert.Empty(UnityEngine.Object.FindObjectsOfType<mail.ListViewItem>());
			}
		}
	}
}
