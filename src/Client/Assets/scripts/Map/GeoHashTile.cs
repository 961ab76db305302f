/*
 * A map tile named by a geohash string that owns the treasure point drawers inside it. create
 * instantiates the prefab and setup stores the hash, which also becomes the GameObject's name.
 * Assigning treasurePoints, or calling add, creates a drawer for each point ID not yet present.
 * Every frame the tile updates each drawer's activity and destroys itself once its finish time has
 * passed. Drawers remove their own dictionary entry when they are destroyed.
 */
using app.data;
using briteren.framework.resource;
using briteren.framework.util;
using System;
using System.Collections.Generic;
using UniRx;
using UniRx.Triggers;
using UnityEngine;
using sharonjl.utils;
using UnityEngine.UI;
using app.scene.maingame.map.activity;

namespace app.scene.maingame.map {
	public class GeoHashTile : CoroutineBehaviour {

		private static string prefabPath {
			get {
				return Scene.ScenePrefabDirectory + "Map/GeoHashTile";
			}
		}

		public static GeoHashTile create(GameObject parent) {
			var instance = ResourceManager.Instanciate<GeoHashTile>(prefabPath, parent);
			instance.gameObject.SetActive(true);
			return instance;
		}

		public GeoHashTile setup(string geoHash) {
			_geoHash = geoHash;
			this.name = geoHash;
			return this;
		}

		private string _geoHash;
		public string geoHash { get { return _geoHash; } }

		private DateTime _finish;
		public DateTime finish { set { _finish = value; } }

		private TreasurePoints _treasurePoints;
		public TreasurePoints treasurePoints {
			set {
				_treasurePoints = value;
				add(_treasurePoints);
			}
		}

		/// <summary>
		/// Keyed by point ID, so adding the same point again does not draw it twice.
		/// </summary>
		private Dictionary<TreasurePointID, TreasurePointDrawer> _treasurePointDrawers = new Dictionary<TreasurePointID, TreasurePointDrawer>();

		public void Update() {
			
			foreach (TreasurePointDrawer i in _treasurePointDrawers.Values) {
				i.updateActivity();
			}
			

			// A default DateTime means no expiry was set, and the tile stays until destroyed
			// elsewhere.
			if (_finish == default(DateTime)) {
				return;
			}

			if (_finish < Framework.clientTime) {
				Destroy(this.gameObject);
			}
		}


		public void updateTresureTransforms() {
			foreach (var i in _treasurePointDrawers.Values) {
				// Unity's null check skips drawers that are already destroyed.
				if (i != null) {
					i.updateTransform();
				}
			}
		}

		public void add(TreasurePoints treasurePoints) {
			foreach (TreasurePoint i in treasurePoints) {
				if (!_treasurePointDrawers.ContainsKey(i.treasurePointID)) {
					createTreasurePointDrawer(i);
				}
			}
		}

		public void add(TreasurePoint treasurePoint) {
			if (!_treasurePointDrawers.ContainsKey(treasurePoint.treasurePointID)) {
				createTreasurePointDrawer(treasurePoint);
			}
		}

		private void createTreasurePointDrawer(TreasurePoint treasurePoint) {
			// Decode returns latitude at index 0 and longitude at index 1; the coordinates are
			// written onto the point before setup uses it.
			var r = Geohash.Decode(treasurePoint.geo);
			treasurePoint.longitude = r[1];
			treasurePoint.latitude = r[0];
			var treasurePointDrawer = TreasurePointDrawer.create(this.gameObject);
			treasurePointDrawer.setup(treasurePoint);
			_treasurePointDrawers[treasurePoint.treasurePointID] = treasurePointDrawer;
			// Removes the entry when the drawer is destroyed; AddTo ends the subscription when the
			// tile's GameObject is destroyed.
			treasurePointDrawer.OnDestroyAsObservable().Subscribe(_ => {
				_treasurePointDrawers.Remove(treasurePointDrawer.data.treasurePointID);
			}).AddTo(this.gameObject);
		}
	}
}
