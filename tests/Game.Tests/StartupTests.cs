using System.Linq;
using app.data;
using briteren.framework.resource;
using Xunit;

namespace Game.Tests
{
	// The way in: logo -> notice -> title (agreement, maintenance, app version) -> START -> sync -> main game; the local save.
	public class StartupTests
	{
		/// <summary>
		/// Each step is searched from the end of the previous match, by ordinal comparison, so
		/// steps must appear in this order without overlapping.
		/// </summary>
		static void InOrder(string log, params string[] steps)
		{
			int at = 0;
			foreach (var step in steps)
			{
				int found = log.IndexOf(step, at, System.StringComparison.Ordinal);
				Assert.True(found >= 0, "missing, or out of order: " + step + "\n" + log);
				at = found + step.Length;
			}
		}

		/// <summary>
		/// Splitting on the marker gives one more part than it has matches: two startups give three
		/// parts.
		/// </summary>
		static int Startups(Game game) => game.Log.ToString().Split("スタートアップ処理/実行").Length - 1;

		/// <summary>
		/// This matches any object of that name in the tree's " name [" text form.
		/// </summary>
		static bool Shown(string name) => StandIn.Engine.Tree().Contains(" " + name + " [");

		[Fact]
		public void FirstStartGoesThroughTheAgreementTitleAndSyncToTheMainGame()
		{
			using (var game = new Game())
			{
				game.StartToMainGame();

				InOrder(game.Log.ToString(), "ロゴ画面", "各種確認/完了", "注意画面", "タイトル画面", "基本データダウンロード: 完了", "メンテナンス無し", "アプリ更新無し",
					"シーン遷移: app.scene.sync.Scene", "/api/pr_login?", "ログイン: 成功", "/api/pr_download_card_data?", "/api/pr_download_acv_data?",
					"マスターデータ同期: 完了", "/api/pr_get_drop?", "/api/pr_get_near_user?", "/api/pr_get_player_data?", "サーバー同期: 完了",
					"BatchDownloadList.jsonをダウンロード/完了", "シーン遷移: app.scene.maingame.Scene");
				var player = Assert.Single(game.Server.Players);
				Assert.Equal(player.Pid, DataInterface.pid);
				Assert.True(DataInterface.flags.アプリ利用規約同意フラグ);
				Assert.Equal(GameServer.Master.Version, DataInterface.masterData.version.achievementsVersion);
				Assert.NotNull(DataInterface.masterData.cards);
				Assert.True(DownloadCache.isExist("image/map/TresureAtlas.png"));
				Assert.Contains("\"ヘラ\"", System.IO.File.ReadAllText(DownloadCache.root + "monsters_" + GameServer.Master.Version + ".json"));   // the cached master keeps its Japanese
			}
		}

		[Fact]
		public void AfterTheJumpToTitleStartWorksAndARestartSkipsTheAgreementAndTheStartupDialogsAndKeepsTheAccount()
		{
			using (var game = new Game())
			{
				game.StartToMainMenu();
				var pid = DataInterface.pid;
				App.RequestJumpToTitle();                                           // the scene change saves the flags
				game.Title();
				Assert.True(app.scene.maingame.Scene.instance == null);
				Assert.False(game.DialogOpen);
				game.PressStart();
				// The START pressed after returning to the title runs the second startup.
				Assert.True(game.RunUntil(() => Startups(game) == 2), game.Log.ToString());

				game.Boot();                                                         // a restart on the same save
				game.Title();
				Assert.False(Shown("同意する"));
				Assert.Contains("ID:" + DataInterface.account.displayForUser, StandIn.Engine.Tree());
				game.PressStart();
				game.Run(3f);
				// This checks after a fixed 3 s instead of waiting, so extra dialogs would already
				// be showing.
				Assert.Equal(3, Startups(game));
				Assert.False(Shown("ようこそダイアログ"));
				Assert.False(Shown("パズドラ連動完了"));
				Assert.Equal(pid, DataInterface.pid);
				Assert.Single(game.Server.Players);
			}
		}

		[Fact]
		public void TheNoticeGoesOnAtATapOnlyOnceTheTermsAreAgreed()
		{
			using (var game = new Game())
			{
				// The tree text holds line breaks as \n, so the message's newlines are escaped to
				// match.
				System.Func<bool> noticeShown = () => game.Scene<app.scene.notice.Scene>() != null && StandIn.Engine.Tree().Contains(Messages.GetMessage("歩きスマホに注意/文言").Replace("\n", "\\n"));
				game.Boot();
				Assert.True(game.RunUntil(noticeShown), game.Log.ToString());
				game.Tap("_fullScreenButton");
				// Before the terms are agreed, a tap does not leave the notice; the title only
				// comes on its own, within 10 s.
				game.Run(2f);
				Assert.NotNull(game.Scene<app.scene.notice.Scene>());
				Assert.True(game.RunUntil(() => game.Scene<app.scene.title.Scene>() != null, 10f));

				game.Agree();
				game.PressStart();
				game.Boot();
				Assert.True(game.RunUntil(noticeShown));
				game.Tap("_fullScreenButton");
				// Once the terms are agreed, the tap reaches the title within 2 s.
				Assert.True(game.RunUntil(() => game.Scene<app.scene.title.Scene>() != null, 2f));
			}
		}

		[Fact]
		public void MaintenanceStopsTheTitleAtTheMaintenanceDialog()
		{
			using (var game = new Game(server => server.Maintenance = true))
			{
				game.Boot();
				game.Agree();
				Assert.True(game.RunUntil(() => UnityEngine.Object.FindObjectOfType<app.scene.title.request.メンテナンスダイアログ>() != null), game.Log.ToString());
				// The maintenance message gets 5 s to show.
				game.Run(5f);
				Assert.Contains(game.Server.MaintenanceMessage, StandIn.Engine.Tree());
				Assert.False(Shown("_startButton"));
				Assert.NotNull(game.Scene<app.scene.title.Scene>());
			}
		}

		[Fact]
		public void ANewerAppVersionStopsTheTitleAtTheUpdateDialogThatOpensTheStore()
		{
			// The versions must compare part by part, with 10 above 8. As plain strings, "3.10.0"
			// sorts before "3.8.1".
			using (var game = new Game(server => server.AppVersion = "3.10.0"))   // newer than the game's 3.8.1
			{
				game.Boot();
				game.Agree();
				Assert.True(game.RunUntil(() => UnityEngine.Object.FindObjectOfType<app.scene.title.request.アプリ更新ダイアログ>() != null), game.Log.ToString());
				game.Tap("OK");
				Assert.Contains(game.Server.StoreUrl, StandIn.Engine.OpenedUrls);
				game.Run(3f);
				Assert.False(Shown("_startButton"));
			}
		}

		[Fact]
		public void TheAgreementDialogsOpenTheirPagesAndAskAgainUntilAgreed()
		{
			using (var game = new Game())
			{
				game.Boot();
				Assert.True(game.RunUntil(() => StandIn.Engine.FindTappable("TermsOfUseButton") != null), game.Log.ToString());
				game.Tap("TermsOfUseButton");
				game.Tap("同意する");
				Assert.True(game.RunUntil(() => StandIn.Engine.FindTappable("PrivacyPolicyButton") != null));
				game.Tap("PrivacyPolicyButton");
				// Query strings are dropped before comparing the pages.
				Assert.Equal(new[] { "http://www.radar.example/www/terms", "http://www.radar.example/www/privacy" }, StandIn.Engine.OpenedUrls.Select(url => url.Split('?')[0]));

				game.Tap("同意する");
				// Refusing brings the agreement dialog back, and the flag stays unset.
				game.Tap("No");
				Assert.True(game.RunUntil(() => UnityEngine.Object.FindObjectOfType<app.scene.title.request.利用規約同意ダイアログ>() != null));
				Assert.False(DataInterface.flags.アプリ利用規約同意フラグ);
				game.Tap("同意しない");
				game.Tap("OK");
				game.Agree();
				game.Title();
				Assert.True(DataInterface.flags.アプリ利用規約同意フラグ);
			}
		}

		[Fact]
		public void TheTitlesBackKeyAsksBeforeQuitting()
		{
			using (var game = new Game())
			{
				game.Boot();
				game.Agree();
				game.Title();
				game.Back();
				game.Tap("No");
				Assert.True(game.RunUntil(() => !briteren.framework.Managers.overlayManager.dialogManager.isDialogExist()));
				Assert.False(StandIn.Engine.QuitRequested);
				game.Back();
				game.Tap("Yes");
				Assert.True(StandIn.Engine.QuitRequested);
			}
		}

		[Fact]
		public void TheDataRepairButtonShowsWhenTheSettingsAskAndThereIsACacheAndClearsIt()
		{
			// With DataRepair off, the button stays hidden even with a cache present.
			using (var game = new Game(server => server.DataRepair = false))
			{
				game.StartToMainGame();
				game.Boot();
				game.Title();
				Assert.False(Shown("_dataRestoreButton"));

				game.Server.DataRepair = true;
				game.Boot();
				game.Title();
				game.Tap("_dataRestoreButton");
				game.Tap("Yes");
				// With no path given, isExist reports whether anything is cached.
				Assert.False(DownloadCache.isExist());
				game.Title();
			}
		}

		[Fact]
		public void ALinkOpenedInTheMainGameGoesToTheTitleAndTheNextStartLinksTheGuestToPad()
		{
			using (var game = new Game(server => server.Guests = true))
			{
				game.MainGame();
				Assert.True(DataInterface.account.isGuestAccount());

				// ppid becomes the player's pid after linking.
				StandIn.Android.UrlScheme = "padradar://?psid=abc&ppid=123456789";   // the phone opens the link: the app resumes
				// The link is only picked up when the app resumes from a pause.
				StandIn.Engine.Pause(true);
				StandIn.Engine.Pause(false);
				Assert.True(game.RunUntil(() => game.Scene<app.scene.title.Scene>() != null), game.Log.ToString());

				game.PressStart();
				Assert.True(game.RunUntil(() => Shown("パズドラ連動完了")), game.Log.ToString());
				Assert.Equal(123456789, DataInterface.pid);
				Assert.True(DataInterface.account.isPadAcount());
				Assert.Equal(123456789, Assert.Single(game.Server.Players).Pid);
				game.CloseStartupDialogs();
				game.Run(5f);
				Assert.NotNull(game.Scene<app.scene.maingame.Scene>());
				// The link request is used up once the link is done.
				Assert.False(App.link.isRequested);
			}
		}
	}
}
