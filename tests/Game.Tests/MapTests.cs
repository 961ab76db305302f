/*
 * Drives the main game's map end to end against the test server held in game.Server. Each test
 * reaches the map through OnMap, with the GPS fixed at Lat and Lon. It then moves the GPS, taps
 * views and answers dialogs, stepping game time with Run and RunUntil. The helpers share the Radar
 * singleton, DataInterface and the single server player, so most tests check both what the server
 * recorded and what the client stores or draws. Search needs the map menu that OnMap waits for,
 * and Treasures and Views read whatever the geohash tile manager holds at the moment, so they
 * follow a settled GPS move.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using app.data;
using app.scene.maingame.radar;
using TreasureView = app.scene.maingame.radar.target.treasure.View;
using EventBeaconTreasurePointDrawer = app.scene.maingame.radar.target.treasure.EventBeaconTreasurePointDrawer;
using MonsterView = app.scene.maingame.radar.target.monster.View;

namespace Game.Tests
{
	public class MapTests
	{
		// Tokyo station
		const double Lat = 35.6812, Lon = 139.7671;

		/// <summary>
		/// GameObject.Find only returns active objects, so a dialog that is hidden but not
		/// destroyed counts as gone.
		/// </summary>
		static bool DialogNamed(string name) => GameObject.Find(name) != null;

		// the main game on the map, the start-up dialogs answered, the phone at (lat, lon)
		static app.scene.maingame.Scene OnMap(Game game)
		{
			var scene = game.StartToMainMenu();
			game.Gps(Lat, Lon);
			// The radar's latitude is compared exactly, so the map must hold the very value sent,
			// and the GPS search must have ended before taps reach it.
			Assert.True(game.RunUntil(() => scene.menu != null && Radar.instance.latitude == Lat && !app.service.LocationService.isSearchingGps), "not on the map\n" + game.Log);
			return scene;
		}

		static void Search(Game game)
		{
			// The counter is read before the tap, so the wait below needs a new search and not one
			// from an earlier call.
			var searches = game.Server.Players.Single().SearchCount;
			game.Tap("SearchButton");
			// The search counts as done only when the server counted it, the client stored a
			// search time, and the menu's Search request component is gone; one more second then
			// passes before callers look for views.
			Assert.True(game.RunUntil(() => game.Server.Players.Single().SearchCount > searches && DataInterface.search.lastSearchDateTime != null
				&& app.scene.maingame.Scene.instance.menu.GetComponent<app.scene.maingame.menu.map.request.Search>() == null), "no search\n" + game.Log);
			game.Run(1f);
		}

		/// <summary>
		/// Without the includeInactive argument, GetComponentsInChildren skips inactive objects, so
		/// only shown views are returned.
		/// </summary>
		static T[] Views<T>(Component root) where T : Component => root.GetComponentsInChildren<T>();

		static void TapView(Game game, Component view)
		{
			StandIn.Engine.Tap(view.gameObject);
			game.Run(0.1f);
		}

		static void CloseDialog(Game game, string name)
		{
			// Both waits are capped at 5 s of game time, and a failure message carries the whole
			// scene tree.
			Assert.True(game.RunUntil(() => DialogNamed(name), 5f), "no dialog " + name + "\n" + StandIn.Engine.Tree());
			game.Tap(name + "/Content/Buttons/OK");
			// This asserts that no dialog at all is open, so a dialog opened by the OK itself
			// fails here.
			Assert.True(game.RunUntil(() => !game.DialogOpen, 5f), name + " stays\n" + StandIn.Engine.Tree());
		}

		static TreasureView[] Treasures(Game game)
		{
			// Waits up to 10 s for at least one treasure view, then reads the tile manager again
			// for the returned array.
			Assert.True(game.RunUntil(() => Views<TreasureView>(Radar.instance.geoHashTileManager).Length > 0, 10f), "no treasures\n" + game.Log);
			return Views<TreasureView>(Radar.instance.geoHashTileManager);
		}

		/// <summary>
		/// One treasure passes through three states: not yet searched, known but beyond
		/// TREASURE_COLLECT_RADIUS (nothing granted), and collected with the GPS on it.
		/// </summary>
		[Fact]
		public void ATreasureIsUnknownBeforeASearchOutOfRangeFarAndGetsItsStampNearby()
		{
			using (var game = new Game())
			{
				OnMap(game);
				var player = game.Server.Players.Single();
				TapView(game, Treasures(game).First(v => v.data is CurrentNormalTreasurePoint));
				CloseDialog(game, "正体不明のトレジャー");

				Search(game);
				// Picks the nearest normal treasure still outside the collect radius. The radar's
				// distance method takes longitude before latitude, unlike Gps.
				var treasure = Treasures(game).Where(v => v.data is CurrentNormalTreasurePoint && Radar.instance.現在位置からの距離(v.data.longitude, v.data.latitude) > RadarScale.TREASURE_COLLECT_RADIUS)
					.OrderBy(v => Radar.instance.現在位置からの距離(v.data.longitude, v.data.latitude)).First();
				TapView(game, treasure);
				CloseDialog(game, "取得範囲外のトレジャー");
				Assert.Empty(player.GotMapIds);

				game.Gps(treasure.data.latitude, treasure.data.longitude);
				Assert.True(game.RunUntil(() => Radar.instance.latitude == treasure.data.latitude));
				TapView(game, treasure);
				Assert.True(game.RunUntil(() => DialogNamed("トレジャーダイアログ")), "no stamp dialog\n" + game.Log);
				// A collect records the point's map_id on the server and brings that stamp type to
				// 1, both in the server player and in DataInterface.treasures.
				Assert.Contains(treasure.data.map_id, player.GotMapIds);
				Assert.Equal(1, player.Stamps[treasure.data.stampType]);
				Assert.Equal(1, DataInterface.treasures.Value[treasure.data.stampType]);
				// The stamp dialog is not tapped; the wait needs it to close by itself and the
				// treasure view manager's isGetting to clear.
				Assert.True(game.RunUntil(() => !game.DialogOpen && !app.scene.maingame.radar.target.treasure.ViewManager.instance.isGetting), "the stamp dialog stays\n" + StandIn.Engine.Tree());
			}
		}

		[Fact]
		public void ABeaconTreasureIsGotOnlyOnceThePhoneSeesItsOwnBeacon()
		{
			using (var game = new Game())
			{
				OnMap(game);
				EventBeaconTreasurePointDrawer found = null;
				for (int i = 1; found == null; i++)                                 // the day's map: north tile by tile to a beacon treasure
				{
					// Gives up after 59 steps of 0.05 degrees, about 2.95 degrees north of the
					// start.
					Assert.True(i < 60, "no beacon treasure\n" + game.Log);
					game.Gps(Lat + 0.05 * i, Lon);
					game.Run(2f);
					found = Views<EventBeaconTreasurePointDrawer>(Radar.instance.geoHashTileManager).FirstOrDefault();
				}
				var point = (EventBeaconTreasurePoint)found.data;
				game.Gps(point.latitude, point.longitude);
				Assert.True(game.RunUntil(() => Radar.instance.latitude == point.latitude));
				// The search is run at the point itself, so distance is not what stands between
				// the tap and the collect.
				Search(game);
				// Single fails if the search drew the point zero times or more than once.
				var treasure = Views<EventBeaconTreasurePointDrawer>(Radar.instance.geoHashTileManager).Single(v => v.data.map_id == point.map_id);
				// Major and minor are held as strings and parsed to ints for SetBeacon.
				var id = point.beaconIds[0];

				StandIn.Android.SetBeacon(id.buuid, int.Parse(id.major), int.Parse(id.minor) + 1);   // another beacon of the same uuid
				game.Run(3f);
				TapView(game, treasure);
				CloseDialog(game, "取得範囲外のトレジャー");

				// Now the phone reports the point's own first beacon: the same uuid, major and
				// minor.
				StandIn.Android.SetBeacon(id.buuid, int.Parse(id.major), int.Parse(id.minor));
				game.Run(3f);
				TapView(game, treasure);
				Assert.True(game.RunUntil(() => DialogNamed("トレジャーダイアログ")), "no stamp dialog\n" + game.Log);
				Assert.Contains(point.map_id, game.Server.Players.Single().GotMapIds);
			}
		}

		[Fact]
		public void TappingAMonsterCatchesItIntoTheCollectionAndShowsTheAchievementItCompletes()
		{
			using (var game = new Game())
			{
				OnMap(game);
				var player = game.Server.Players.Single();
				player.Achievements[3] = 2; // two monsters caught before: the next completes モンスターコレクター
				Search(game);
				// The mid is kept because catching destroys the view.
				var monster = Views<MonsterView>(app.scene.maingame.radar.target.monster.ViewManager.instance).First();
				var mid = monster.data.mid;

				TapView(game, monster);
				CloseDialog(game, "モンスター詳細ダイアログ");
				Assert.Equal(1, player.Monsters[mid]);
				Assert.Equal(1, DataInterface.monsterCollection[mid].個数);
				// Unity's overloaded == reports a destroyed component as null, so this checks that
				// the view was removed.
				Assert.True(monster == null);
				Assert.Contains(3, player.Achieved);
				// The achievement's content dialog must appear before the reward dialog is closed.
				Assert.True(game.RunUntil(() => DialogNamed("達成内容ダイアログ")), "no achievement dialog\n" + game.Log);
				CloseDialog(game, "達成報酬獲得ダイアログ");                                   // once the achievement's own dialog closes by itself
			}
		}

		[Fact]
		public void TheLocationOptionShowsTheCurrentCoordinatesOnTheMapWhileOn()
		{
			using (var game = new Game())
			{
				OnMap(game);
				SetLocationOption(game);
				game.Footer<app.scene.maingame.menu.map.Menu>(0);
				// The expected text is the Lat and Lon constants written with the same digits,
				// joined by ", ".
				Assert.True(game.Shows("_gpsLocationText [Text] \"35.6812, 139.7671\""), StandIn.Engine.Tree());
				game.Gps(35.69, 139.7);
				Assert.True(game.RunUntil(() => game.Shows("_gpsLocationText [Text] \"35.69, 139.7\""), 5f), StandIn.Engine.Tree());

				SetLocationOption(game);
				game.Footer<app.scene.maingame.menu.map.Menu>(0);
				Assert.False(game.Shows("_gpsLocationText"));
			}
		}

		// turns 位置座標表示 over in the option dialog
		static void SetLocationOption(Game game)
		{
			game.Footer<app.scene.maingame.menu.others.Menu>(5);
			game.TapRow("オプション");
			// Toggle index 3 in the option list; index 0 is the music toggle in OthersTests.
			game.Tap("OptionItem/_slideToggle/_thumb#3");
			game.CloseStartupDialogs();                                             // OK on the option dialog, and on the notice that comes with turning on
		}

		static int Walked => DataInterface.todaysActivityInfo.Value.movingDistance;

		// steps of `metres` to the north, one every two seconds
		static void Walk(Game game, int steps, double metres, float accuracy = 10f)
		{
			for (int i = 0; i < steps; i++)
			{
				// Metres are turned into kilometres for GetLatitudeDegree and added to the radar's
				// current latitude, so steps build on the last fix; a 50 m step passes 0.05.
				game.Gps(Radar.instance.latitude + MapCalculator.GetLatitudeDegree((float)(metres / 1000.0)), Radar.instance.longitude, accuracy);
				// At two seconds a step, 50 m steps move at 25 m/s of game time and 500 m steps at
				// 250 m/s.
				game.Run(2f);
			}
		}

		[Fact]
		public void WalkingRaisesTheHeadersDistanceAndWarnsPastTheThresholds()
		{
			using (var game = new Game())
			{
				OnMap(game);
				Assert.Equal(0, Walked);
				Walk(game, 8, 50);

				// Eight 50 m steps make 400 m, but only a range from 200 to 400 is required.
				Assert.InRange(Walked, 200, 400);
				// The header draws one m_Num image per digit; for example, a distance of 350 needs
				// three images.
				var digits = app.scene.maingame.Scene.instance.header.GetComponentsInChildren<UnityEngine.UI.Image>().Count(i => i.name.StartsWith("m_Num"));
				Assert.Equal(Walked.ToString().Length, digits);
				// the time threshold (wws, 10 s) runs on the phone's clock, not on game time
				Assert.True(game.RunUntil(() => DialogNamed("歩きスマホに注意ダイアログ"), 200f), "no walking warning\n" + game.Log);
			}
		}

		[Fact]
		public void TheDistanceSkipsInaccurateFixesAndStartsAfreshAfterAGap()
		{
			using (var game = new Game())
			{
				OnMap(game);
				var culture = System.Globalization.CultureInfo.CurrentCulture;
				System.Globalization.CultureInfo.CurrentCulture = new System.Globalization.CultureInfo("de-DE");   // a phone that writes decimal commas
				// Under a culture that writes decimal commas, the last fix must still read back as
				// exactly Lat; the finally block puts the culture back.
				try { Assert.Equal(Lat, app.native.NativeBridge.GetGpsLastData().latitude); }
				finally { System.Globalization.CultureInfo.CurrentCulture = culture; }
				Walk(game, 6, 50);
				var walked = Walked;
				Assert.True(walked > 0);

				// Three 500 m steps with 80 m accuracy instead of the default 10 m add nothing.
				Walk(game, 3, 500, 80f);
				Assert.Equal(walked, Walked);

				Walk(game, 1, 50);
				walked = Walked;
				// 25 s pass with no fix, so the next 500 m step comes after a gap and must leave
				// the distance unchanged.
				game.Run(25f);
				Walk(game, 1, 500);
				Assert.Equal(walked, Walked);
				// Two more 500 m steps do count, so the gap only restarts the measure.
				Walk(game, 2, 500);
				Assert.True(Walked > walked);
			}
		}

		[Fact]
		public void SearchPlacesTheDropsAndMonstersTheServerFoundAroundTheGeohash()
		{
			using (var game = new Game())
			{
				OnMap(game);
				Search(game);

				var player = game.Server.Players.Single();
				// LastSearchSpot is a comma-separated list of geohashes, and the cell of Lat and
				// Lon at Define.GeoHash.Precision must be one of them.
				Assert.Contains(sharonjl.utils.Geohash.Encode(Lat, Lon, Define.GeoHash.Precision), player.LastSearchSpot.Split(','));
				var drops = Views<DropPointDrawer>(app.scene.maingame.radar.target.drop.ViewManager.instance);
				Assert.NotEmpty(drops);
				Assert.Equal(drops.Length, DataInterface.search.dropPoints.Count);
				var monsters = Views<MonsterView>(app.scene.maingame.radar.target.monster.ViewManager.instance);
				// The mids are sorted on both sides, so placement order is ignored but duplicates
				// still count.
				Assert.Equal(player.AppearedMonsters.OrderBy(m => m), monsters.Select(v => v.data.mid).OrderBy(m => m));
				Assert.Contains("DropPointDrawer", StandIn.Engine.Tree());
				// the phone's clock runs from the login's whole second, so a charge may show a second late
				Assert.True(game.RunUntil(() => Charge() == 0.75f), "charge " + Charge());

				// a swipe over five drops: from the fifth on, each type taken gives one bonus drop at the combo's end
				var shown = HeaderDrops();
				// The swipe is fed drawers directly rather than touches; it destroys itself when
				// the combo ends, which the null check waits for.
				var swipe = new GameObject("SwipeSequense").AddComponent<SwipeSequense>();
				foreach (var drop in drops.Take(Define.COMBO_BONUS_COUNT)) swipe.add(drop);
				Assert.True(game.RunUntil(() => swipe == null), "the swipe does not end\n" + game.Log);
				// The sum grows by one per swiped drop plus one bonus, for example 5 + 1 = 6 if
				// COMBO_BONUS_COUNT is 5, so the swiped drops must be of a single type.
				Assert.Equal(shown.Sum() + Define.COMBO_BONUS_COUNT + 1, HeaderDrops().Sum());

				// a second search seconds later spends the next quarter of the energy; the drops the server sends are the header's
				shown = HeaderDrops();
				// The button can only be found as tappable once its wait ends, up to 60 s here.
				Assert.True(game.RunUntil(() => StandIn.Engine.FindTappable("SearchButton") != null, 60f), "the search button stays off\n" + game.Log);
				Search(game);
				Assert.True(game.RunUntil(() => Charge() == 0.5f), "charge " + Charge());
				// Types 1 to 6 in the client's store, and the header after the search, must both
				// equal the header counts read before it.
				Assert.Equal(shown, Enumerable.Range(1, 6).Select(t => DataInterface.drops.Value[(Drop.Type)t]));
				Assert.Equal(shown, HeaderDrops());
			}
		}

		/// <summary>
		/// Fill of the red energy image under the search button; the tests expect 0.75 after one
		/// search and 0.5 after two.
		/// </summary>
		static float Charge() => UnityEngine.Object.FindObjectOfType<app.scene.maingame.menu.map.SearchButton>().transform.Find("_energyImageRed").GetComponent<UnityEngine.UI.Image>().fillAmount;

		static int[] HeaderDrops() => new[] { "Red", "Blue", "Green", "Yellow", "Purple", "Rainbow" }
			.Select(c => app.scene.maingame.Scene.instance.header.GetComponentsInChildren<app.scene.maingame.header.DropCountDrawer>().Single(d => d.name == "m_" + c + "DropCount").dropCount).ToArray();
	}
}
