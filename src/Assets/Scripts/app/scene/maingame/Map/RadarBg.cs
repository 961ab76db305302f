/*
 * Builds the radar map background from prefabs and rescales it for the chosen radar type. create
 * instantiates the RaderBg prefab under a parent and activates it. setup must be called next: it
 * adds the map_radar_bg object as a child and the BgTileEffect object under that. changeScale and
 * tileEffectMesh use the objects setup creates.
 */
using UnityEngine;
using Object = UnityEngine.Object;

namespace app.scene.maingame.map
{
	/// <summary>
	/// レーダーマップ背景クラス
	/// </summary>
	public class RadarBg : briteren.framework.util.CoroutineBehaviour
	{
		/// <summary>
		/// レーダーマップ背景背景アセット
		/// </summary>
		private GameObject _bg;

		private GameObject _tileEffect;

		/// <summary>
		/// Looks up the MeshFilter on every access.
		/// </summary>
		public UnityEngine.MeshFilter tileEffectMesh {
			get {
				return _tileEffect.GetComponent<UnityEngine.MeshFilter>();
			}
		}

		/// <summary>
		/// プレハブファイルのパス
		/// </summary>
		public static string prefabPath {
			get {
				return Scene.ScenePrefabDirectory + "Map/RaderBg";
			}
		}

		/// <summary>
		/// ゲームオブジェクトを作成します。
		/// </summary>
		/// <returns>ゲームオブジェクト</returns>
		public static RadarBg create (GameObject parent)
		{
			// アセットからゲームオブジェクトを作成し、設定する
			var obj = briteren.framework.resource.ResourceManager.Instanciate<RadarBg> (prefabPath, parent);
			
			// 正しくゲームオブジェクトが生成されたか確認する
			Debug.Assert (obj != null);
			
			// ゲームオブジェクトを有効化する
			obj.SetActive (true);
			
			// 作成したゲームオブジェ区を返す
			return obj;
		}
		
		/// <summary>
		/// セットアップします。
		/// </summary>
		/// <returns>自分自身のインスタンス</returns>
		public RadarBg setup ()
		{

			_bg = briteren.framework.resource.ResourceManager.Instanciate(Scene.ScenePrefabDirectory + "Map/map_radar_bg", gameObject);
			Debug.Assert(_bg != null);


			_tileEffect = briteren.framework.resource.ResourceManager.Instanciate(Scene.ScenePrefabDirectory + "Map/BgTileEffect", _bg);
			Debug.Assert(_tileEffect != null);

			return this;
		}

		/// <summary>
		/// いろいろなスケールを変更
		/// </summary>
		/// <param name="type">Type.(radar_typeを参照)</param>
		public void changeScale(int type){

			// Includes inactive objects, so hidden parts are rescaled too.
			UnityEngine.Transform[] ts = _bg.transform.GetComponentsInChildren<Transform> (true);

			float distScale = 1.0f;
			// A type that matches no case keeps the scale of 1.0.
			switch (type) {
			case (int)origin.SubMenuButtonManager.radar_type.Mini:
				distScale = 1.0f;
				break;
			case (int)origin.SubMenuButtonManager.radar_type.Small:
				distScale = 0.85f;
				break;
			case (int)origin.SubMenuButtonManager.radar_type.Normal:
				distScale = 0.75f;
				break;
			case (int)origin.SubMenuButtonManager.radar_type.Grobal:
				distScale = 0.7f;
				break;
			}

			
			// Every descendant except the root, any object named "bg" and the tile effect gets the
			// same local scale, so nested objects compound: a grandchild at 0.75 under a parent at
			// 0.75 appears at about 0.56.
			for (int i = 0; i < ts.Length; i++) {
				
				if(ts[i].gameObject == _bg){
					continue;
				}
				
				if(ts[i].gameObject.name == "bg"){
					continue;
				}
				
				if(ts[i].gameObject == _tileEffect){
					continue;
				}

				ts[i].localScale = new Vector3(distScale, distScale, distScale);
			}

			// The tile effect is shown only for the Mini type, and its scale is 25.4 times
			// distScale, for example 21.59 for Small.
			_tileEffect.SetActive(type == (int)origin.SubMenuButtonManager.radar_type.Mini);
			_tileEffect.transform.localScale = new Vector3(25.4f * distScale, 25.4f * distScale, 25.4f * distScale);

		}

	}
}
