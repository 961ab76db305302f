/*
 * Shows a spinning image and a pulsing label each frame while map tiles or treasure images are
 * downloading. Both are hidden when the radar has no tile manager, when the treasure ViewManager
 * instance is missing, or when nothing is downloading. The label names the treasure-image download
 * whenever that download is active.
 */
using UnityEngine;
using briteren.framework.util;
using briteren.framework.request;
using System;
using UniRx;
using app.data;
using app.scene.maingame.menu.map.request;
using app.ui.dialog;
using app.data.common;
using briteren.framework;
using UnityEngine.UI;

namespace app.scene.maingame.menu.map
{
	public class TreasureUpdating : Scene.Object
	{
		private static string prefabPath = "Prefabs/Scene/MainGame/Menu/Map/TreasureUpdating";
		public static TreasureUpdating create(GameObject parent)
		{
			return BehaviourEx.loadPrefabFromResources<app.scene.maingame.menu.map.TreasureUpdating> (prefabPath, parent);
		}

		public Image _image;
		public Text _text;
		float angle;
		public void Update()
		{
			var map = scene.radar.geoHashTileManager;
			if (map == null) {

				_image.gameObject.SetActive (false);
				_text.gameObject.SetActive (false);
				return;
			}
			if (app.scene.maingame.radar.target.treasure.ViewManager.instance == null) {
				_image.gameObject.SetActive (false);
				_text.gameObject.SetActive (false);
				return;
			}
			_text.text = "トレジャー\n更新中";
			if(app.scene.maingame.radar.target.treasure.ViewManager.instance.isDownloading){
				_text.text = "トレジャー画像\n更新中";
			}
			if (map.isDownloading||app.scene.maingame.radar.target.treasure.ViewManager.instance.isDownloading) {
				
				_image.gameObject.SetActive (true);
				_text.gameObject.SetActive (true);
			} else {
				_image.gameObject.SetActive (false);
				_text.gameObject.SetActive (false);
				return;
			}
			var rectTransform = _image.rectTransform;
			// Quaternion.EulerRotation takes radians, so the image turns by -2 radians per second.
			rectTransform.rotation = rectTransform.rotation * Quaternion.EulerRotation (0, 0, -2 * Time.deltaTime);

			// Alpha stays within 0..1. Angle grows by 2 per second, so one fade cycle takes π,
			// about 3.14 seconds.
			var value = (Mathf.Sin (angle) + 1) / 2;
			var currentColor = _text.color;
			currentColor.a = value;
			_text.color = currentColor;

			angle += 2 * Time.deltaTime;
		}
	}
}
