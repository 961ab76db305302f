// The Unity player's part: builds the boot scene as Unity's scene held it (App with the manager children that
// Managers.setupManagers looks up, and the ApiManager), then runs frames at a fixed delta.
using System;
using System.Collections.Generic;
using System.Linq;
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
			// the radar's treasure tiles sit under its treasure ViewManager (which counts the beacon treasures among its children)
			StandIn.Engine.FieldParents["app.scene.maingame.radar.Radar._geoHashTileManager"] = "_treasureViewManager";
			// the sprite atlases that the game loads, with the sprites its code asks of them (uGUIHelper.GetSprite, GetSprite2)
			var digits = Enumerable.Range(0, 10);
			Atlas("Atlas_menu", digits.SelectMany(d => new[] { $"num_status_{d}_", $"num_status_{d}_red_", $"num_bonus_{d}", $"num_combo_{d}_" }).Concat(new[]
			{
				"num_status_x_", "num_status_x_red_", "combo_", "combo_8", "col_ach_titleback_blue_", "col_ach_titleback_purple_", "col_ach_frame01_", "col_bar_green_", "col_bar_max_",
				"drop_red_s_", "drop_blue_s_", "drop_green_s_", "drop_yellow_s_", "drop_purple_s_",
				"crown_bronze_", "crown_silver_", "crown_gold_", "crown_drop_red_", "crown_drop_blue_", "crown_drop_green_",
			}).Concat(new[] { "map", "treasure", "qr", "drop", "neighbor", "col", "achievement", "mail", "other" }.Select(m => $"icon_{m}_title_")));
			Atlas("Atlas_menu2", new[] { "plate_treasure_event_" });
			Atlas("Texture/temp/atlas_effect_armordrop", new[] { "r", "sr", "ssr" }.SelectMany(r => Enumerable.Range(1, 5).Select(n => $"rarity_{r}{n:00}")));
			Atlas("Texture/temp/atlas_menu2_ver15", new[] { "map", "treasure", "drop", "neighbor", "collection", "others" }.SelectMany(m => new[] { $"bt_menu_{m}_on_jp_", $"bt_menu_{m}_off_jp_" }));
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

		static void Atlas(string path, IEnumerable<string> sprites) => StandIn.Engine.Atlases[path] = new HashSet<string>(sprites);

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
				// Every frame advances game time by the fixed Delta, however long it really took.
				// This differs from Unity's player, whose deltaTime follows the real frame time. A
				// frame slower than its share of wall time is never made up, so game time falls
				// behind the wall clock.
				StandIn.Engine.Frame(Delta);
				// while a request is out, game time keeps to the wall clock, so the game's HTTP timeouts last as long as on the phone
				var rest = TimeSpan.FromSeconds(Delta / (StandIn.Engine.RequestsInFlight > 0 ? 1f : Speed)) - (DateTime.UtcNow - start);
				if (rest > TimeSpan.Zero) Thread.Sleep(rest);
			}
		}
	}
}
