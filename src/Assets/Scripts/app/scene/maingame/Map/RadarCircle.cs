/*
 * Builds and sizes the radar's range rings. setup instantiates the map_radar rings, keeps their
 * children par_01 and par_02 for toggling, and adds a separate search_area object. onChangeRange
 * shows the two rings only for RadarScale.Type.大. ChangeScaleCicle scales both objects by the dot
 * length of a ground radius divided by the radar width. setup must run before either method, since
 * both use the objects it creates.
 */
using UnityEngine;
using briteren.framework;
using briteren.framework.util;
using briteren.framework.resource;
using app.scene.maingame.radar;

namespace app.scene.maingame.map {
	public class RadarCircle : CoroutineBehaviour {	
		private GameObject _raderCircles;
		private GameObject _innerCircle;
		private GameObject _outerCircle;
		private GameObject _searchArea;
		
		public static string	prefabPath {
			get {return Scene.ScenePrefabDirectory + "Map/RaderCircle";}
		}

		public static RadarCircle create(GameObject parent) {
			var ret = ResourceManager.Instanciate<RadarCircle>(prefabPath, parent);
			Debug.Assert(ret != null);
			ret.SetActive(true);

			return ret;
		}
		
		/*キャラ、マップ、アイテム等どうように初期化の前に存在チェックをかける*/
		public void setup(){
			// 30m範囲内要素
			_raderCircles = ResourceManager.Instanciate(Scene.ScenePrefabDirectory  + "Map/map_radar", this.gameObject);
			Debug.Assert(_raderCircles != null);
			// 管理できるようにしておく
			_innerCircle = _raderCircles.transform.FindChild ("par_01").gameObject;
			Debug.Assert(_innerCircle != null);
			_outerCircle = _raderCircles.transform.FindChild ("par_02").gameObject;
			Debug.Assert(_outerCircle != null);

			// 2.5km範囲内要素
			_searchArea = ResourceManager.Instanciate(Scene.ScenePrefabDirectory  + "Map/search_area", this.gameObject);
			Debug.Assert(_searchArea != null);
		}
		
		/// ズームタイプによる表示非表示処理
		public void onChangeRange(int zoomType) {
			if(zoomType == RadarScale.Type.大) {
				_innerCircle.SetActive (true);
				_outerCircle.SetActive (true);
			} else {
				_innerCircle.SetActive (false);
				_outerCircle.SetActive (false);
			}
		}
		
		public void ChangeScaleCicle(double longitude, double latitude, int zoomLv, float CENTER_CIRCLE_RADIUS, float RADER_SCALE_WIDTH) {
			float circlepixel = MapCalculator.GetDotLengethByMapDistance(longitude, latitude, zoomLv, CENTER_CIRCLE_RADIUS);
			// Example: a radius of 127 dots on a 508-wide radar gives a scale of 0.25 on all three
			// axes.
			float circleScale = circlepixel / RADER_SCALE_WIDTH;
			
			_raderCircles.transform.localScale = new Vector3(circleScale, circleScale, circleScale);
			_searchArea.transform.localScale = new Vector3(circleScale, circleScale, circleScale);
		}
		
	}
}
