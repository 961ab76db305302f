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
			// a start is a new process: the game's statics that outlive scenes start afresh, and the save is read from the data folder
			app.LocalSaveManager.load();
			app.data.DataInterface.masterData = new app.data.MasterData();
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
			Assert.True(RunUntil(() => StandIn.Engine.FindTappable(name) != null, 10f), "nothing to tap named " + name + "\n" + StandIn.Engine.Tree());
			StandIn.Engine.Tap(StandIn.Engine.FindTappable(name));
			Player.Boot.Frames(1);
		}

		public void Back()
		{
			StandIn.Engine.PressBack();
			Player.Boot.Frames(1);
		}

		/// <summary>A first start: the notice, the terms and privacy dialogs, up to the title's START.</summary>
		public void StartToTitle()
		{
			Boot();
			Assert.True(RunUntil(() => StandIn.Engine.FindTappable("同意する") != null), "no terms dialog\n" + Log);
			Tap("同意する");
			Run(1f);
			Tap("同意する");
			Run(1f);
			Tap("Yes");
			Assert.True(RunUntil(() => StandIn.Engine.FindTappable("_startButton") != null), "no START\n" + Log);
		}

		/// <summary>A first start: the title's START, the sync, up to the main game.</summary>
		public app.scene.maingame.Scene StartToMainGame()
		{
			StartToTitle();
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

		public void Dispose()
		{
			StandIn.Engine.Reset();
			StandIn.Engine.Log = Console.Out;
			Server.Stop();
			try { Directory.Delete(DataPath, true); } catch (IOException) { }
		}
	}
}
