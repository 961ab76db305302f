// Test host: a server stand-in, a fresh data folder and the Player's boot scene, driven frame by frame.
using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests
{
	public sealed class Game : IDisposable
	{
		public readonly GameServer.Server Server = new GameServer.Server();
		public readonly string DataPath = Path.Combine(Path.GetTempPath(), "gq-test-" + Guid.NewGuid().ToString("N"));
		public readonly StringWriter Log = new StringWriter();

		public Game(Action<GameServer.Server> configure = null)
		{
			configure?.Invoke(Server);
			Server.Start();
			foreach (var host in GameServer.Server.Hosts) StandIn.Engine.HostMap[host] = Server.Address;
			StandIn.Engine.Log = Log;
			Player.Boot.Speed = 10f;
		}

		/// <summary>Starts the game anew on the same data folder (a restart of the app).</summary>
		public void Boot()
		{
			StandIn.Engine.Reset();
			StandIn.Engine.DataPath = DataPath;
			app.LocalSaveManager.load(); // the save as a new process finds it, not the last test's in memory
			Player.Boot.Start();
		}

		public void Run(float seconds) => Player.Boot.Run(seconds);

		public bool RunUntil(Func<bool> condition, float seconds = 30f)
		{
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
			Assert.True(RunUntil(() => StandIn.Engine.FindTappable(name) != null && InputOn, 10f), "nothing to tap named " + name + "\n" + StandIn.Engine.Tree());
			StandIn.Engine.Tap(StandIn.Engine.FindTappable(name));
			Player.Boot.Frames(1);
		}

		public void Back()
		{
			Assert.True(RunUntil(() => InputOn, 10f), "input locked\n" + Log);
			StandIn.Engine.PressBack();
			Player.Boot.Frames(1);
		}

		/// <summary>A first start: the notice, the terms and privacy dialogs, the title's START, the sync, up to the main game.</summary>
		public app.scene.maingame.Scene StartToMainGame()
		{
			Boot();
			Assert.True(RunUntil(() => StandIn.Engine.FindTappable("同意する") != null), "no terms dialog\n" + Log);
			Tap("同意する");
			Tap("同意する");
			Tap("Yes");
			Tap("_startButton");
			Assert.True(RunUntil(() => app.scene.maingame.Scene.instance != null && app.scene.maingame.Scene.instance.currentMenu != null), "no main game\n" + Log);
			return app.scene.maingame.Scene.instance;
		}

		/// <summary>StartToMainGame, and OK on the first start's dialogs (welcome, PAD link done).</summary>
		public app.scene.maingame.Scene StartToMainMenu()
		{
			var scene = StartToMainGame();
			Tap("OK");
			Tap("OK");
			Assert.True(RunUntil(() => !DialogOpen), StandIn.Engine.Tree());
			return scene;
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
			Assert.True(RunUntil(() => menus.currentMenu is T && !menus.isBusy), "no " + typeof(T) + "\n" + Log);
			return (T)menus.currentMenu;
		}

		/// <summary>Taps the button of the list row that shows label.</summary>
		public void TapRow(string label)
		{
			Assert.True(RunUntil(() => Row(label) != null && InputOn, 10f), "no row " + label + "\n" + StandIn.Engine.Tree());
			StandIn.Engine.Tap(Row(label));
			Player.Boot.Frames(1);
		}
		static GameObject Row(string label)
		{
			foreach (var text in UnityEngine.Object.FindObjectsOfType<UnityEngine.UI.Text>())
				if (text.text == label)
					foreach (var button in text.transform.parent.GetComponentsInChildren<UnityEngine.UI.Button>())
						if (button.IsInteractable()) return button.gameObject;
			return null;
		}

		// the InputManager's event system is on (a button press, a menu change turn it off for a moment)
		static bool InputOn => briteren.framework.Managers.inputManager == null || briteren.framework.Managers.inputManager.enable;

		public bool DialogOpen => briteren.framework.Managers.overlayManager.dialogManager.isDialogExist();

		/// <summary>The active hierarchy shows s (an object's name or a text).</summary>
		public bool Shows(string s) => StandIn.Engine.Tree().Contains(s);

		public void Dispose()
		{
			StandIn.DeviceCamera.ImagePath = null;
			StandIn.DeviceCamera.Present = true;
			StandIn.Engine.Reset();
			StandIn.Engine.Log = Console.Out;
			Server.Stop();
			try { Directory.Delete(DataPath, true); } catch (IOException) { }
		}
	}
}
