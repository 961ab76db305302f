/*
 * Drives a transition effect over the radar. A wipe fades the alpha of this object's meshes in
 * while the main and effect cameras swing toward a point above the look target, and the reverse
 * wipe restores them. setup must run once first: it records the main camera, instantiates the
 * background, wraps every mesh in a MeshAlphaEffector and aligns the effect camera. m_Flag pairs
 * the two wipes, so a start is ignored until an end has completed. During wipes ParamUpdate pushes
 * alpha and scale each frame and re-aims both cameras.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using app.scene.maingame.radar;

/// 豪華エフェクト
namespace  app.scene.maingame.map {

	public class RadarOverlayEffect : briteren.framework.util.CoroutineBehaviour {
		/// <summary>
		/// Copied to every MeshAlphaEffector only by ParamUpdate, so setting alpha alone changes
		/// nothing visible until then.
		/// </summary>
		[SerializeField] private float m_Alpha; // ローカルアルファ
		[SerializeField] private GameObject m_EffectCameraObj; // エフェクト用カメラ
		GameObject m_OrginalCameraObj; // 元々のカメラ
		[SerializeField] private GameObject m_TileEffectObj; // タイルエフェクト
		GameObject m_BgObj; //エフェクトビュー
		public float alpha{ 
			get { return m_Alpha; }
			set { m_Alpha = value; }
		}
		
		public GameObject tileEffectObj {
			get {return m_TileEffectObj;}
			set {m_TileEffectObj = value;}
		}

		public GameObject bgObj {
			get {return m_BgObj;}
			set {m_BgObj = value;}
		}

        private static RadarOverlayEffect _instance;
        public static RadarOverlayEffect instance
        {
            get
            {
                return _instance;
            }
         }



        void Awake()
        {
            _instance = this;
        }
		
		/// <summary>
		/// Filled in setup with one effector per MeshRenderer under this object, inactive ones
		/// included.
		/// </summary>
		List<MeshAlphaEffector> m_MeshAlphaEffectorList = new List<MeshAlphaEffector>();

		/// ベースとなるゲームオブジェクトを生成する処理
		public static RadarOverlayEffect create(GameObject parent) {
			var ret = briteren.framework.resource.ResourceManager.Instanciate<RadarOverlayEffect>(Scene.ScenePrefabDirectory + "Map/RaderOverlayEffect", parent);
			Debug.Assert(ret);
			return ret;
		}
		bool m_Flag = false;
		Vector3 m_CameraPos;
		public void setup() {
			m_OrginalCameraObj = Scene.instance.sceneSetting.mainCamera.gameObject;
			m_BgObj = briteren.framework.resource.ResourceManager.Instanciate(Scene.ScenePrefabDirectory + "Map/map_radar_bg", this.gameObject);
			// Runs after the background is instantiated, so its children are moved onto this
			// object's layer too.
			var transforms = base.transform.GetComponentsInChildren<Transform>(true);
			foreach (var t in transforms) {
				t.gameObject.layer = this.gameObject.layer;
			}

			var lights = this.transform.GetComponentsInChildren<Light>(true);
			foreach (var l in lights) {
				// Lights under this object only affect layer 6.
				l.cullingMask = 1 << 6; //レイヤー6
			}
					
			var meshs = this.transform.GetComponentsInChildren<MeshRenderer>(true);
			foreach (var mesh in meshs) {
				var meshAlphaEffector = mesh.gameObject.AddComponent<MeshAlphaEffector>();
				m_MeshAlphaEffectorList.Add(meshAlphaEffector);
				// The tile effect mesh is matched by GameObject and given the radar background's
				// tile mesh as its original filter.
				if(m_TileEffectObj == mesh.gameObject) {
					meshAlphaEffector.originalMeshFilter = Radar.instance.radarBg.tileEffectMesh;
				}
			}

			// Reparenting keeps the world position, so the old local position is saved and
			// reapplied to keep the same offset under the background.
			var localPosition = m_TileEffectObj.transform.localPosition;
			m_TileEffectObj.transform.parent = m_BgObj.transform;
			m_TileEffectObj.transform.localPosition = localPosition;
			
			this.m_EffectCameraObj.transform.position = m_OrginalCameraObj.transform.position;
			this.m_EffectCameraObj.transform.rotation = m_OrginalCameraObj.transform.rotation;
			this.alpha = 0;
			this.ParamUpdate();
		}

		public void WipeStart() {
			this.StartCoroutine(_WipeStart());
		}

		public IEnumerator _WipeStart() {
			// Ignores a second start while one is running or already shown.
			if (m_Flag) {
				yield break;
			}
			m_Flag = true;
			
			this.alpha = 0;
			this.ParamUpdate();
			
			m_CameraPos = this.m_OrginalCameraObj.transform.position;

			var dis = Vector3.Distance(m_CameraPos, Scene.instance.sceneSetting.look.transform.position);
			var end = Scene.instance.sceneSetting.look.transform.position;
			// Example: a camera 10 units from the look target ends at the target's x and z with y
			// = 10, directly above it at the same distance.
			end.y = dis;
			
			// Meshes stay hidden for the one frame in which the object is activated, then are
			// shown with alpha already at 0.
			var meshs = this.transform.GetComponentsInChildren<MeshRenderer>(true);
			foreach (var mesh in meshs) {
				mesh.enabled = false;
			}
			this.gameObject.SetActive(true);
			yield return null;
			
			foreach (var mesh in meshs) {
				mesh.enabled = true;
			}
			
			float maxTime = 0.5f;
			float time = 0;
			float param = 0;
			// param is clamped to 1, so the last frame lands exactly on full alpha and the end
			// position after 0.5 s of frame time.
			while(param < 1.0f) {
				time += Time.deltaTime;
				param = time / maxTime;
				if ( param > 1f ) {
					param = 1;
				}
				alpha = Mathf.SmoothStep(0.0f, 1.0f, param);
				this.m_OrginalCameraObj.transform.position = Vector3.Slerp(m_CameraPos, end, param);
				this.m_EffectCameraObj.transform.position = Vector3.Slerp(m_CameraPos, end, param);
				ParamUpdate();
				yield return null;
			}
			
			m_Flag = true;
		}

		public void WipeEnd() {
			this.StartCoroutine(_WipeEnd());
		}

		public IEnumerator _WipeEnd() {
			if (!m_Flag) {
				yield break;
			}
			
			// The wipe returns from wherever the camera is now to the position saved by the start
			// wipe.
			var sta = this.m_OrginalCameraObj.transform.position;
			
			float maxTime = 0.5f;
			float time = 0;
			float param = 0;
			while(param < 1.0f) {
				time += Time.deltaTime;
				param = time / maxTime;
				if ( param > 1f ) {
					param = 1;
				}
				alpha = Mathf.SmoothStep(1.0f, 0.0f, param);
				this.m_OrginalCameraObj.transform.position = Vector3.Slerp(sta, m_CameraPos, param);
				this.m_EffectCameraObj.transform.position = Vector3.Slerp(sta, m_CameraPos, param);
				ParamUpdate();
				yield return null;
			}
			//フラグを切り替える前にオフにする
			gameObject.SetActive(false);
			m_Flag = false;
		}

		/// <summary>
		/// Called every wipe frame: sets alpha on all effectors, reapplies the scale for the
		/// radar's current type and re-aims both cameras at the look target.
		/// </summary>
		public void ParamUpdate() {
			foreach(MeshAlphaEffector meshAlphaEffector in m_MeshAlphaEffectorList) {
				meshAlphaEffector.alpha = alpha;
			}

			this.changeScale(Radar.instance.radarScale.type);
			Scene.instance.sceneSetting.mainCamera.gameObject.transform.LookAt(Scene.instance.sceneSetting.look.transform);
			m_EffectCameraObj.transform.LookAt(Scene.instance.sceneSetting.look.transform);
		}
    
	    /// 地図のスケールを変更するメソッド
		public void changeScale(int type){
			//スケールを取得
	        var mapBg = this.m_BgObj; 
	        var tileEffectObj = this.m_TileEffectObj;
			
			//タイルのみスケール変更
			//背景本体はスケール変更なし
			
			//背景Transformsを取得
			var transforms = mapBg.transform.GetComponentsInChildren<Transform>(true);
			
			var newScale = 1.0f;
			// Types not listed keep a scale of 1.0.
			switch(type){
				case RadarScale.Type.大:
					newScale = 1.0f;
					break;

				case RadarScale.Type.中:
					newScale = 0.85f;
					break;

				case RadarScale.Type.小:
					newScale = 0.75f;
					break;

				case RadarScale.Type.最小:
					newScale = 0.7f;
					break;
			}
			
			//スケール変更
			for(int i=0;i<transforms.Length;++i){
				// GetComponentsInChildren includes the background itself, so it and any object
				// named bg are skipped and keep their scale; the tile effect is scaled separately
				// below.
				if(transforms[i].gameObject == mapBg){
					continue;
				}
				if(transforms[i].gameObject.name == "bg"){
					continue;
				}
				if (transforms[i].gameObject == tileEffectObj) {
					continue;
				}
				transforms[i].localScale = new Vector3(newScale, newScale, newScale);
			}
			
			tileEffectObj.SetActive(type == RadarScale.Type.大 ? true : false);
			// Example: at 中 the tile effect scale is 25.4 × 0.85 = 21.59, although it is only
			// active at 大.
			tileEffectObj.transform.localScale = new Vector3(25.4f*newScale, 25.4f*newScale, 25.4f*newScale);
		}
	}

}
