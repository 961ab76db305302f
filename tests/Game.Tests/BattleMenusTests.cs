/*
 * Drives one main-game session through the battle menus and then the sync menu, opening each with
 * the scene's menu manager and counting the UI objects it builds. Each requestChangeMenu is
 * followed by game.Menu, which waits until that menu is current and the manager is idle, so the
 * searches below see finished content. The sync menu comes last because it leaves for the map by
 * itself.
 */
using System.Linq;
using Xunit;
using battle = app.scene.maingame.menu.battle;
using map = app.scene.maingame.menu.map;
using sync = app.scene.maingame.menu.sync;

namespace Game.Tests
{
	public class BattleMenusTests
	{
		[Fact]
		public void TheMenuFactorysBattleAndSyncMenusOpenWithTheirContent()
		{
			using (var game = new Game())
			{
				var scene = game.StartToMainMenu();

				scene.menuManager.requestChangeMenu(typeof(battle.Menu));
				game.Menu<battle.Menu>();
				// Compared as an ordered sequence: each row's label is read from its _text child.
				Assert.Equal(new[] { "モンスター", "ガチャ", "コードスキャン", "対戦準備", "達成報酬" },
					UnityEngine.Object.FindObjectsOfType<battle.ListViewItem>().Select(i => i.transform.Find("_text").GetComponent<UnityEngine.UI.Text>().text));

				scene.menuManager.requestChangeMenu(typeof(battle.partyEdit.Menu));
				game.Menu<battle.partyEdit.Menu>();                                  // the monster box: 3 pages of 25
				Assert.Equal(3, UnityEngine.Object.FindObjectsOfType<battle.partyEdit.MonsterBoxPageView>().Length);
				Assert.Equal(75, UnityEngine.Object.FindObjectsOfType<battle.partyEdit.MonsterView>().Length);
				Assert.Single(UnityEngine.Object.FindObjectsOfType<battle.partyEdit.PartyListView>());
				Assert.Single(UnityEngine.Object.FindObjectsOfType<app.scene.maingame.common.ComboLogView>());

				scene.menuManager.requestChangeMenu(typeof(battle.ready.Menu));
				game.Menu<battle.ready.Menu>();                                      // the prototype's seven battle logs
				Assert.Equal(7, UnityEngine.Object.FindObjectsOfType<battle.ready.MenuContent>().Single().GetComponentsInChildren<UnityEngine.UI.Button>()
					.Count(b => b.name == "_replayButton"));
				Assert.Single(UnityEngine.Object.FindObjectsOfType<battle.PartysView>());

				// The replay menu is requested with a factory that creates it under the given root
				// and runs its setup, rather than by its type.
				scene.menuManager.requestChangeMenu(root => battle.replay.Menu.create(root).setup());
				game.Menu<battle.replay.Menu>();
				Assert.Single(UnityEngine.Object.FindObjectsOfType<battle.replay.MenuContent>());

				scene.menuManager.requestChangeMenu(typeof(sync.Menu));
				game.Menu<sync.Menu>();
				Assert.False(scene.footer.gameObject.activeSelf);
				// The sync must end within 15 seconds of game time with the map as the current
				// menu; on failure the game log is the message.
				Assert.True(game.RunUntil(() => scene.menuManager.currentMenu is map.Menu, 15f), game.Log.ToString());
			}
		}
	}
}
