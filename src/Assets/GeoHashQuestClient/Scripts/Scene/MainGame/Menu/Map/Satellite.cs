/*
 * Drives a two-image indicator from location updates. Start forces the off image first, then
 * subscribes to DataInterface.locationInfo for the life of the GameObject. The on image is shown
 * only when a location exists, its date is less than 30 seconds old, the service status is Running
 * and LocationManager is not searching GPS.
 */
using UnityEngine;
using briteren.framework.util;
using app.data;
using System;
using UniRx;
using UnityEngine.UI;
using app.system.location;

namespace app.scene.maingame.menu.map
{
	public class Satellite : Scene.Object
	{
		static double ENABLE_SECOND_THRESHOLD=30;
		private static string prefabPath = "Prefabs/Scene/MainGame/Menu/Radar/Satellite";
		public static Satellite create(GameObject parent)
		{
			return BehaviourEx.loadPrefabFromResources<app.scene.maingame.menu.map.Satellite> (prefabPath, parent);
		}
		public Image m_SatelliteOn;
		public Image m_SatelliteOff;
		private void on(){
			m_SatelliteOn.enabled = true;
			m_SatelliteOff.enabled = false;
		}
		private void off(){
			m_SatelliteOn.enabled = false;
			m_SatelliteOff.enabled = true;
		}
		public void Start()
		{	
			off ();
			DataInterface.locationInfo
				.Subscribe (location => {
					if (location == null) {
						off();
					}else if ( (DateTime.Now - location.date).TotalSeconds>=ENABLE_SECOND_THRESHOLD ){
						off();
					}else if ( location.status != LocationServiceStatus.Running ){
						off();
					}else if ( LocationManager.isSearchingGps) {
						off();
					}else{
						on();
					}
				}).AddTo( gameObject );
		}
	}
}
