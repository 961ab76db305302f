/*
 * Builds the radar background and a tile effect under it, then rescales them when the radar scale
 * changes. create loads and activates the component; setup must run before changeScale, because
 * changeScale walks the loaded _bg hierarchy and uses _tileEffect.
 */
namespace app.scene.maingame.radar {
	using System;
	using UnityEngine;
	using briteren.framework.util;
	using app.system.location.map;
	using app.data;
	using app.data.radar;
	using UniRx;
	using app.scene.maingame.radar.target.drop;

	// 全レーダー画面に滑空している
	public class RadarBg : Scene.Object
	{
		private GameObject _bg;
		private GameObject _tileEffect;

		//	Prefab のパス.
		public static string prefabPath {
			get { return Scene.RadarPrefabDirectory + "/RadarBg"; }
		}

		public static RadarBg create(GameObject parent)
		{
			RadarBg radarBg = BehaviourEx.loadPrefabFromResources<RadarBg>(prefabPath, parent);
			Debug.Assert(radarBg != null);

			radarBg.SetActive(true);

			return radarBg;
		}

		public MeshFilter tileEffectMesh {
			get { return _tileEffect.GetComponent<MeshFilter>(); }
		}

		public RadarBg setup() {
			// The background is parented to this object and the tile effect to the background, so
			// the effect is found again in the walk over _bg's hierarchy.
			_bg = BehaviourEx.loadPrefabFromResources(Scene.RadarPrefabDirectory + "/map_radar_bg", gameObject);
			Debug.Assert(_bg != null);

			_tileEffect = BehaviourEx.loadPrefabFromResources(Scene.RadarPrefabDirectory + "/BgTileEffect", _bg);
			Debug.Assert( _tileEffect != null );

			return (this);
		}

		// レーダーのサイズを変えた時の対応
		public void changeScale(int type)
		{
			// Inactive children are included, so hidden parts are rescaled too. Any type not
			// listed keeps a scale of 1.0.
			Transform[]	a_objTransform = _bg.transform.GetComponentsInChildren<Transform>(true);
			float scale = 1.0f;
			switch( type ){
			case RadarScale.Type.大:
				scale = 1.0f;
				break;

			case RadarScale.Type.中:
				scale = 0.85f;
				break;

			case RadarScale.Type.小:
				scale = 0.75f;
				break;

			case RadarScale.Type.最小:
				scale = 0.7f;
				break;
			}
			for( int nCnt=0; nCnt<a_objTransform.Length;nCnt++ ){
				// The background root, any object named "bg" and the tile effect root keep their
				// own scale; every other descendant gets the uniform scale.
				if( a_objTransform[nCnt].gameObject == _bg ){ continue; }
				if( a_objTransform[nCnt].gameObject.name == "bg" ){ continue; }
				if( a_objTransform[nCnt].gameObject == _tileEffect ){ continue; }

				a_objTransform[nCnt].localScale = new Vector3(scale, scale,scale);
			}
			// The tile effect is shown only at the 大 scale. Its size is 25.4 times the scale, so 中
			// gives 25.4 × 0.85 = 21.59.
			var isTileActive = type == RadarScale.Type.大;
			_tileEffect.SetActive( isTileActive );
			_tileEffect.transform.localScale = new Vector3( 25.4f * scale, 25.4f * scale, 25.4f * scale );
		}
			
		/// <summary>
		/// Enable multi touch.
		/// </summary>
		public void onTouch() {
			Input.multiTouchEnabled = true;
		}
	}
}
