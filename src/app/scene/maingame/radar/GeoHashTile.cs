/*
 * Manages the treasure-point views for a single geohash cell. The owning manager calls setup with
 * the cell's hash, then assigns the treasure points and an expiry time. Each treasure point gets
 * at most one view, keyed by its ID. A view removes its own entry when it is destroyed. Every
 * frame the tile refreshes its views' activity and destroys itself once the expiry passes the
 * client clock.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UniRx;
using UniRx.Triggers;
using sharonjl.utils;
using briteren.framework.util;
using app.data;
using app.scene.maingame.radar.target.treasure;

namespace app.scene.maingame.radar
{
	public class GeoHashTile : Scene.Object
	{
		string _geoHash;
		/// <summary>
		/// Left at default(DateTime) until the manager assigns it; Update treats that value as "no
		/// expiry".
		/// </summary>
		DateTime _finish;			
		TreasurePoints _treasurePoints = null;
		Dictionary<TreasurePointID, View> _treasureViews = new Dictionary<TreasurePointID, View>();
			
		static string prefabPath {
			get {
				return Scene.RadarPrefabDirectory + "/GeoHashTile";	
			}
		}
				
		public static GeoHashTile create(GameObject parent)
		{
			var geoHashTile = BehaviourEx.loadPrefabFromResources<GeoHashTile>(prefabPath, parent);
			geoHashTile.gameObject.SetActive(true);
			return geoHashTile;
		}
		
		public GeoHashTile setup(string geoHash)
		{
			_geoHash = geoHash;
			name = geoHash;
			return this;
		}
		
		public string geoHash {
			get { return _geoHash; }
		}
		
		public DateTime finish {
			set {
				_finish = value;
			}
		}

		public TreasurePoints treasurePoints {
			set {
				_treasurePoints = value;
				// Assigning goes through add, so points that already have a view are skipped and
				// existing views are never removed.
				add(_treasurePoints);
			}
		}
		
		public void Update()
		{
			foreach (var view in _treasureViews.Values) {
				view.updateActivity();
			}
			
			// An unassigned expiry keeps the tile alive indefinitely.
			if (_finish == default(DateTime)) {
				return;
			}
			
			if (_finish < Framework.clientTime) {
				Destroy(gameObject);
			}
		}
		
		public void updateTresureTransforms()
		{
			foreach (var view in _treasureViews.Values) {
				if(view != null) {
					view.updateTransform();
				}
			}
		}
				
		public void add(TreasurePoints treasurePoints)
		{
			foreach (var treasurePoint in treasurePoints) {
				if (!_treasureViews.ContainsKey(treasurePoint.treasurePointID)) {
					createTreasureView(treasurePoint);
				}
			}
		}
		
		public void add(TreasurePoint treasurePoint)
		{
			if (!_treasureViews.ContainsKey(treasurePoint.treasurePointID)) {
				createTreasureView(treasurePoint);
			}
		}
		
		void createTreasureView(TreasurePoint treasurePoint)
		{
			var geo = Geohash.Decode(treasurePoint.geo);
			
			// The decoded pair is read as latitude at index 0 and longitude at index 1, and both
			// values are written back onto the point before its view is set up.
			treasurePoint.longitude = geo[1];
			treasurePoint.latitude = geo[0];
						
			var view = _createTreasureView(treasurePoint);
			// Dropping the ID when the view dies lets a later add recreate it; the subscription is
			// tied to the tile's lifetime.
			view.OnDestroyAsObservable().Subscribe((_) => {
				_treasureViews.Remove(view.data.treasurePointID);
			}).AddTo(gameObject);
		}
		
		View _createTreasureView(TreasurePoint treasurePoint)
		{
			// Event-beacon points get their own drawer; every other point uses the generic View,
			// and both are registered under the point's ID.
			if (treasurePoint is EventBeaconTreasurePoint) {
				var view = EventBeaconTreasurePointDrawer.create(gameObject);
				view.setup((EventBeaconTreasurePoint)treasurePoint);
				
				_treasureViews [treasurePoint.treasurePointID] = view;
				
				return view;
			} else {
				var view = View.create(gameObject);
				
				view.setup(treasurePoint);
				_treasureViews [treasurePoint.treasurePointID] = view;	
				
				return view;
			}
		}
	}
}
