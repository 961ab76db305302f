// Test host: a server stand-in, a fresh data folder and the Player's boot scene, driven frame by frame.
using System;
using System.IO;
using UniRx;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests
{
	public sealed class Game : IDisposable
	{
		public readonly GameServer.Server Server = new GameServer.Server();
		/// <summary>
		/// A data folder of its own per game, so no save carries over between tests.
		/// </summary>
		public readonly string DataPath = Path.Combine(Path.GetTempPath(), "gq-test-" + Guid.NewGuid().ToString("N"));
		public readonly StringWriter Log = new StringWriter();

		public Game(Action<GameServer.Server> configure = null)
		{
			// The server is configured before it starts, so its seeds are in place for the first
			// request.
			configure?.Invoke(Server);
			Server.Start();
			// Every host the game calls is routed to this local server.
			foreach (var host in GameServer.Server.Hosts) StandIn.Engine.HostMap[host] = Server.Address;
			StandIn.Engine.Log = Log;
			Player.Boot.Speed = 10f;
			// a process's first request is slow (JIT, sockets): at 10x game time it could outlast the game's 10 s HTTP timeout
			using (var www = new WWW(Server.BaseUrl + "bj/prbase-adr-jp.json")) while (!www.isDone) System.Threading.Thread.Sleep(10);
		}

		/// <summary>Starts the game anew on the same data folder (a restart of the app).</summary>
		public void Boot()
		{
			StandIn.Engine.Reset();
			StandIn.Engine.DataPath = DataPath;
			// a start is a new process: the game's statics that outlive scenes start afresh, and the save is read from the data folder
			app.LocalSaveManager.load();
			app.data.DataInterface.masterData = new app.data.MasterData();
			app.data.drop.award.Manager._freeList.Clear();
			Player.Boot.Start();
		}

		public void Run(float seconds) => Player.Boot.Run(seconds);

		public bool RunUntil(Func<bool> condition, float seconds = 30f)
		{
			// Time runs in steps of Delta. The condition is checked before each frame and once
			// after the last one, so a condition met on the final frame still counts. At a Delta
			// of 0.1, 30 s is about 300 frames.
			for (float t = 0f; t < seconds; t += Player.Boot.Delta)
			{
				if (condition()) return true;
				Player.Boot.Frames(1);
			}
			return condition();
		}

		public T Scene<T>() where T : briteren.framework.scene.Scene
			=> briteren.framework.scene.SceneManager.instance.currentScene as T;

		public void Tap(string name)
		{
			// The name must be tappable and input unlocked, since a locked input would drop the
			// tap.
			Assert.True(RunUntil(() => StandIn.Engine.FindTappable(name) != null && StandIn.Engine.InputOn, 10f), "nothing to tap named " + name + "\n" + StandIn.Engine.Tree());
			StandIn.Engine.Tap(StandIn.Engine.FindTappable(name));
			// One frame lets the game handle the tap before the caller goes on.
			Player.Boot.Frames(1);
		}

		/// <summary>The back key, once the game takes input again (a locked input ignores it, as on the phone).</summary>
		public void Back()
		{
			Assert.True(RunUntil(() => StandIn.Engine.InputOn, 10f), "input stays locked\n" + Log);
			StandIn.Engine.PressBack();
			Player.Boot.Frames(1);
		}

		/// <summary>A first start: the notice, the terms and privacy dialogs, up to the title's START.</summary>
		public void StartToTitle()
		{
			Boot();
			Agree();
			Title();
		}

		/// <summary>A first start: the notice, the terms and privacy dialogs, the title's START, the sync, up to the main game.</summary>
		public app.scene.maingame.Scene StartToMainGame()
		{
			Boot();
			Agree();
			return PressStart();
		}

		/// <summary>The first start's dialogs on the title: agree to the terms, to the privacy policy, and yes.</summary>
		public void Agree()
		{
			Assert.True(RunUntil(() => StandIn.Engine.FindTappable("同意する") != null), "no terms dialog\n" + Log);
			Tap("同意する");
			// The terms and privacy dialogs both have 同意する. The pause lets the first close, so the
			// second tap lands on the next dialog.
			Run(1f);
			Tap("同意する");
			Run(1f);
			Tap("Yes");
		}

		/// <summary>Waits for the title's checks to end: its START shows. The title prefab's buttons are placeholders, active until
		/// the title's setup hides them, so the setup must have run (the version text is set).</summary>
		public app.scene.title.Scene Title()
		{
			Assert.True(RunUntil(() => Scene<app.scene.title.Scene>() != null && StandIn.Engine.FindTappable("_startButton") != null
				&& StandIn.Engine.Tree().Contains("_version [Text] \"Version ")), "no START\n" + Log);
			return Scene<app.scene.title.Scene>();
		}

		/// <summary>Taps the title's START once it shows; the sync runs up to the main game.</summary>
		public app.scene.maingame.Scene PressStart()
		{
			Title();
			Tap("_startButton");
			Assert.True(RunUntil(() => app.scene.maingame.Scene.instance != null && app.scene.maingame.Scene.instance.currentMenu != null), "no main game\n" + Log);
			return app.scene.maingame.Scene.instance;
		}

		/// <summary>The phone's location (the Player's gps command).</summary>
		public void Gps(double lat, double lon, float accuracy = 10f)
		{
			StandIn.Engine.SetLocation(lat, lon, accuracy);
			Player.Boot.Frames(1);
		}

		/// <summary>A first start (restart: a start on the same data folder) up to the main game at Tokyo station, the start-up dialogs answered.</summary>
		public app.scene.maingame.Scene MainGame(bool restart = false)
		{
			if (restart) { Boot(); PressStart(); } else StartToMainGame();
			Gps(35.6812, 139.7671);
			CloseStartupDialogs();
			return app.scene.maingame.Scene.instance;
		}

		/// <summary>Answers the start-up dialogs (welcome, PAD link done) with OK, until none is open.</summary>
		public void CloseStartupDialogs()
		{
			// At most 4 OKs. The first may take up to 10 s to show and each later one up to 3 s.
			// The loop ends as soon as none shows.
			for (int i = 0; i < 4 && RunUntil(() => StandIn.Engine.FindTappable("OK") != null && StandIn.Engine.InputOn, i == 0 ? 10f : 3f); i++) Tap("OK");
			Assert.True(RunUntil(() => !briteren.framework.Managers.overlayManager.dialogManager.isDialogExist()), "a dialog stays open\n" + StandIn.Engine.Tree());
		}

		/// <summary>At the title (the base JSON is in, no dialog open), logs in through ApiCatalog.ログイン and sets the keys up as app.Longin does; the pid.</summary>
		public int Login()
		{
			StartToTitle();
			// A fresh save may have no uuid, so one is made for the login.
			if (string.IsNullOrEmpty(app.data.DataInterface.uuid)) app.data.DataInterface.uuid = Guid.NewGuid().ToString("N");
			var login = Call(app.web.api.ApiCatalog.ログイン());
			Assert.Null(login.error);
			app.data.DataInterface.pid = login.response.id;
			app.web.api.ApiCrypto.setup(login.response.ak, login.response.time, login.response.sk);
			return login.response.id;
		}

		/// <summary>Runs an API request (queued on App.apiManager) until it answers: its response or its error.</summary>
		public (T response, Exception error) Call<T>(IObservable<T> api, float seconds = 30f)
		{
			T response = default;
			Exception error = null;
			bool done = false;
			// Only a value or an error ends the wait. A sequence that completes empty leaves done
			// false and fails on the timeout.
			api.Subscribe(r => { response = r; done = true; }, e => { error = e; done = true; });
			Assert.True(RunUntil(() => done, seconds), "no answer\n" + Log);
			return (response, error);
		}

		/// <summary>StartToMainGame, and OK on the first start's dialogs (welcome, PAD link done).</summary>
		public app.scene.maingame.Scene StartToMainMenu()
		{
			StartToMainGame();
			CloseStartupDialogs();
			return app.scene.maingame.Scene.instance;
		}

		/// <summary>Opens a menu with its footer button (0 map .. 5 others) and waits until it is the current menu.</summary>
		public T Footer<T>(int id) where T : app.scene.maingame.menu.Menu
		{
			Tap("FooterMenuButton/_button#" + id);
			return Menu<T>();
		}

		/// <summary>Waits until the current menu is a T (opened and slid in).</summary>
		public T Menu<T>() where T : app.scene.maingame.menu.Menu
		{
			var menus = app.scene.maingame.Scene.instance.menuManager;
			// Not busy means the menu has finished sliding in.
			Assert.True(RunUntil(() => menus.currentMenu is T && !menus.isBusy), "no " + typeof(T) + "\n" + Log);
			return (T)menus.currentMenu;
		}

		/// <summary>Taps the button of the list row that shows label.</summary>
		public void TapRow(string label)
		{
			Assert.True(RunUntil(() => Row(label) != null && StandIn.Engine.InputOn, 10f), "no row " + label + "\n" + StandIn.Engine.Tree());
			StandIn.Engine.Tap(Row(label));
			Player.Boot.Frames(1);
		}
		/// <summary>
		/// The first button under a matching text's parent that is interactable. Rows with disabled
		/// buttons are skipped, and the result is null when no row matches.
		/// </summary>
		static GameObject Row(string label)
		{
			foreach (var text in UnityEngine.Object.FindObjectsOfType<UnityEngine.UI.Text>())
				if (text.text == label)
					foreach (var button in text.transform.parent.GetComponentsInChildren<UnityEngine.UI.Button>())
						if (button.interactable) return button.gameObject;
			return null;
		}

		/// <summary>Taps the child of a part once the game takes input.</summary>
		public void Tap(Component part, string child)
		{
			Assert.True(RunUntil(() => StandIn.Engine.InputOn, 10f), "input stays locked\n" + Log);
			StandIn.Engine.Tap(part.transform.Find(child).gameObject);
			Player.Boot.Frames(1);
		}

		/// <summary>Taps the dialog's button once the dialog is there.</summary>
		public void Answer(string dialog, string button)
		{
			Assert.True(RunUntil(() => GameObject.Find(dialog) != null), "no dialog " + dialog + "\n" + Log + StandIn.Engine.Tree());
			// A dialog's buttons sit under its Content/Buttons child.
			Tap(dialog + "/Content/Buttons/" + button);
		}

		public static string Text(Component part, string child) => part.transform.Find(child).GetComponent<UnityEngine.UI.Text>().text;

		public static bool Active(Component part, string child) => part.transform.Find(child).gameObject.activeSelf;

		public bool DialogOpen => briteren.framework.Managers.overlayManager.dialogManager.isDialogExist();

		/// <summary>The active hierarchy shows s (an object's name or a text).</summary>
		public bool Shows(string s) => StandIn.Engine.Tree().Contains(s);

		public void Dispose()
		{
			// The camera, engine and log are put back for the next test, and the server is
			// stopped. A folder still in use stays behind rather than failing the test.
			StandIn.DeviceCamera.ImagePath = null;
			StandIn.DeviceCamera.Present = true;
			StandIn.Engine.Reset();
			StandIn.Engine.Log = Console.Out;
			Server.Stop();
			try { Directory.Delete(DataPath, true); } catch (IOException) { }
		}
	}
}
