// The Unity player's part: builds the boot scene as Unity's scene held it (App with the manager children that
// Managers.setupManagers looks up, and the ApiManager), then runs frames at a fixed delta.
using System;
using System.Threading;
using UnityEngine;
using briteren.framework.flow;
using briteren.framework.input;
using briteren.framework.network;
using briteren.framework.overlay;
using briteren.framework.overlay.dialog;
using briteren.framework.scene;
using briteren.framework.sound;
using app.web.api;

namespace Player
{
	public static class Boot
	{
		public const float Delta = 1f / 30f;

		/// <summary>Game time runs this many times faster than the wall clock (1 = real time).</summary>
		public static float Speed = 1f;

		/// <summary>Builds the boot scene, managers first; App.Awake then looks them up and starts the first scene.</summary>
		public static App Start()
		{
			// the editor's empty prefabs (the game's createEmptyGameObject, createFullRegion, createRegion)
			StandIn.Engine.EmptyPrefabs.UnionWith(new[] { "Prefabs/Empty", "Prefabs/FullRegion", "Prefabs/Region" });
			// parts the prefabs held inactive (the game only ever shows them)
			StandIn.Engine.InactiveFields.UnionWith(new[]
			{
				"app.scene.maingame.menu.treasure.ListViewItem._special", "app.scene.maingame.menu.treasure.qr.MenuContent._emptyMessage",
				"app.scene.maingame.menu.treasure.qr.ListViewItem._expiratedText", "app.scene.maingame.menu.drop.wallpaper.ListViewItem._receivedImage",
				"app.scene.maingame.menu.treasure.ListViewItem._shade", "app.scene.maingame.menu.treasure.qr.ListViewItem._shade",
				"app.scene.maingame.menu.MenuLayout._buttonAnchor", "app.scene.title.Scene._dataRestoreButton",
			});
			var root = new GameObject("App");
			var input = Prefab<InputManager>(root, "InputManager");
			input.transform.Find("_eventSystem").gameObject.AddComponent<UnityEngine.EventSystems.EventSystem>();   // switched off while input is locked
			Child<SceneManager>(root, "SceneManager");
			Child<SoundManager>(root, "SoundManager");
			var overlay = Child<OverlayManager>(root, "OverlayManager");
			overlay.gameObject.AddComponent<Canvas>().worldCamera = Child<Camera>(overlay.gameObject, "Camera"); // the overlay's UI camera (the code scan clears it)
			Prefab<DialogManager>(overlay.gameObject, "DialogManager");
			Child<FlowManager>(root, "FlowManager");
			Child<HttpManager>(root, "HttpManager");
			Child<ApiManager>(root, "ApiManager");
			Child<app.service.LocationService>(root, "LocationService");
			return root.AddComponent<App>();
		}

		static T Child<T>(GameObject parent, string name) where T : Component
		{
			var go = new GameObject(name);
			go.transform.SetParent(parent.transform, false);
			return go.AddComponent<T>();
		}

		// A scene object whose serialized fields the editor wired: a blank placeholder, as the engine stand-in fills them.
		static T Prefab<T>(GameObject parent, string name) where T : Component
		{
			var go = UnityEngine.Object.Instantiate(Resources.Load<GameObject>(name), parent.transform, false);
			go.name = name;
			return go.GetComponent<T>();
		}

		/// <summary>Runs frames for the given game time, pacing them against the wall clock.</summary>
		public static void Run(float seconds)
		{
			Frames((int)Math.Ceiling(seconds / Delta));
		}

		public static void Frames(int count)
		{
			for (int i = 0; i < count; i++)
			{
				var start = DateTime.UtcNow;
				StandIn.Engine.Frame(Delta);
				// while a request is out, game time keeps to the wall clock, so the game's HTTP timeouts last as long as on the phone
				var rest = TimeSpan.FromSeconds(Delta / (StandIn.Engine.RequestsInFlight > 0 ? 1f : Speed)) - (DateTime.UtcNow - start);
				if (rest > TimeSpan.Zero) Thread.Sleep(rest);
			}
		}
	}
}
