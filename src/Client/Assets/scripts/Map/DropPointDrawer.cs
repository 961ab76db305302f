/*
 * Creates, places and animates one drop point on the radar map. create instantiates the prefab at
 * zero scale and setup binds the DropPoint data, picks the sprite frame and instantiates the
 * effects. Each frame until the point is collected, Update turns the drop toward the camera, moves
 * it to its radar position and switches it between tapable and greyed-out modes by range. get
 * marks the point collected, adds the drop to the saved totals, then fades it out, waits for the
 * collect effect and destroys it. OnDestroy then removes the collected point from the cached
 * search list. Appr either snaps the drop to its rest position or plays a delayed fade-in.
 */
using app.data;
using app.scene.maingame;
using app.scene.maingame.radar;
using app;
using briteren.framework.resource;
using briteren.framework.util;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class DropPointDrawer : CoroutineBehaviour {
	
	/// <summary>アルファ値を変更する親</summary>
	public GameObject m_RootObj;

	/// <summary>回転する本体オブジェクト</summary>
	public GameObject m_DropObj;

	/// <summary>ドロップ種類</summary>
	public FreeSprite m_DropSpr;

	/// <summary>ドロップ中心</summary>
	public GameObject m_DropCenterObj;

	public GameObject m_RainbowEffectObj;
	/// <summary>
	/// Filled by setup in T_EFFECT_NAME order, so setup must run before _startGetEffect (index 0)
	/// or _ApprEffect (index 1).
	/// </summary>
	private List<GameObject> m_OneTimeEffectObj = new List<GameObject>();
	/// <summary>
	/// The order of these paths fixes the indices into m_OneTimeEffectObj.
	/// </summary>
	private static string[] T_EFFECT_NAME = {
		"Map/Eff_DropPoint_Collect",
		"Map/eff_point_appear",
		"Map/eff_point_lost",
	};

	/// <summary>常時出しエフェクト</summary>
	public GameObject[] m_EffectObj;

	/// <summary>サイズ変更がかかる子オブジェクト</summary>
	public GameObject[] m_ChildObj;
	
	/// <summary>当たり判定</summary>
	public Collider m_Collider;

	/// <summary>ドロップの種類</summary>
	public Drop.Type type {
		// Reads through dropPoint, so it throws NullReferenceException if used before setup.
		get { return dropPoint.type; }
	}

	/// <summary>ドロップのデータ</summary>
	private DropPoint _data;
	public DropPoint dropPoint {
		get { return _data; }
		set { _data = value; }
	}
	
	/// <summary>ドロップを生成する。</summary>
	/// <param name="data">ドロップのデータ</param>
	/// <returns>ドロップオブジェクト</returns>
	public static DropPointDrawer create(DropPoint data, GameObject parent) {
		GameObject prefab = ResourceManager.Instanciate(Scene.ScenePrefabDirectory + "Map/DropPoint", parent);
		DropPointDrawer drop = prefab.GetComponent<DropPointDrawer>();
		prefab.SetActive(true);
		// Starts invisible; Update sets the scale back to one on the first frame the point is not
		// collected.
		drop.transform.localScale = Vector3.zero;
		drop.setup(data);
		return drop;
	}

	/// <summary>セットアップ処理</summary>
	/// <param name="dropPoint">ドロップのデータ</param>
	public void setup(DropPoint dropPoint_) {
		dropPoint = dropPoint_;
		// The sprite's animation frame is the enum's integer value.
		m_DropSpr.animNum = (int)type;
		if (type == Drop.Type.Rainbow) {
			// Parented to the sprite and hidden until tapable mode turns it on.
			m_RainbowEffectObj = briteren.framework.resource.ResourceManager.Instanciate(Scene.ScenePrefabDirectory + "Map/eff_rainbow", m_DropSpr.gameObject);
			m_RainbowEffectObj.SetActive(false);
		}
		for (int cnt = 0; cnt < T_EFFECT_NAME.Length; cnt++) {
			GameObject obj = briteren.framework.resource.ResourceManager.Instanciate(Scene.ScenePrefabDirectory + T_EFFECT_NAME[cnt], gameObject);
			obj.SetActive(false);
			m_OneTimeEffectObj.Add(obj);
		}

		// The collect effect is moved under the center object with zero offset and unit scale, so
		// it plays at the drop's center.
		m_OneTimeEffectObj[0].transform.parent = m_DropCenterObj.transform;
		m_OneTimeEffectObj[0].transform.localPosition = Vector3.zero;
		m_OneTimeEffectObj[0].transform.localScale = Vector3.one;
		// The root starts 128 units below its rest position; Appr or _ApprEffect later brings it
		// to zero.
		m_RootObj.transform.localPosition = new Vector3(0,-128, 0);
	}

	private void Update() {
		if (gameObject == null) return;
		// Once collected, Update stops repositioning and toggling modes, so it can neither
		// re-enable the collider nor overwrite the fade-out.
		if (dropPoint.isGet) {
			return;
		}

		// 視線を向ける
		Vector3 cameraDir = Scene.instance.sceneSetting.mainCamera.gameObject.transform.forward;
		m_DropObj.transform.LookAt(m_DropObj.transform.position + cameraDir);

		// Recomputed every frame from longitude and latitude at the current zoom level, so the
		// drop follows map scrolling and zooming.
		var raderPos = Radar.instance.画面中心からの座標2(_data.longitude, _data.latitude, Radar.instance.radarScale.zoomLv);

		transform.localPosition = raderPos;
		transform.localScale = Vector3.one;

		// The mode is re-applied every frame, so it tracks the player moving in or out of range.
		if (Radar.instance.ドロップ取得可能範囲内か(_data.longitude, _data.latitude)) {
			chnageToTapableMode();
		} else {
			chnageToNonTapableMode();
		}
	}

	public void OnDestroy() {
		if (dropPoint != null && dropPoint.isGet) {
			// Only collected points leave the cache; a drop destroyed while uncollected stays in
			// the saved list.
			LocalSaveManager.cache.search.dropPoints.Remove(dropPoint);
		}
	}

	/// <summary>ドロップポイント取得可能モード</summary>
	private void chnageToTapableMode() {
		m_Collider.enabled = true;

		for (int cnt = 0; cnt < m_EffectObj.Length; cnt++) {
			if (m_EffectObj[cnt] == null) {
				continue;
			}

			m_EffectObj[cnt].SetActive(true);
		}

		m_DropSpr.color = new Color(1f, 1f, 1f, 1f);
		if (m_RainbowEffectObj != null) m_RainbowEffectObj.SetActive(true);
	}


	/// <summary>ドロップポイント取得不可能モード</summary>
	private void chnageToNonTapableMode() {
		m_Collider.enabled = false;
		for (int cnt = 0; cnt < m_EffectObj.Length; cnt++) {
			if (m_EffectObj[cnt] == null) {
				continue;
			}

			m_EffectObj[cnt].SetActive(false);
		}

		// Half-grey tint shows the drop is out of range while the collider is off.
		m_DropSpr.color = new Color(0.5f, 0.5f, 0.5f, 1f);
		if (m_RainbowEffectObj != null) m_RainbowEffectObj.SetActive(false);
	}

	public bool 取得範囲内か (Vector3 localPos) {
		bool flag = false;
		// Distance from the local origin, compared with the search radius in dots; the test is
		// strict, so a point exactly on the radius is out of range.
		float distance = Vector3.Distance(Vector3.zero, localPos);
		if (distance < Radar.instance.radarScale.dropSearchRadiusDotLength) {
			flag = true;
		}

		return flag;
	}

	/// <summary>ドロップに触れた</summary>
	public void swiped() {
		Debug.Log(dropPoint.type + " Drop is swiped");
		// Update re-enables the collider on the next frame while the point is uncollected and in
		// range.
		m_Collider.enabled = false;
	}

	/// <summary>ドロップを取得したので、所持ドロップを増やす</summary>
	public void get() {
		// 取得済みにする
		if (dropPoint != null) {
			dropPoint.isGet = true;
		}

		// ローカルセーブデータの反映
		LocalDrops localDrops = DataInterface.localDrops;
		localDrops.add(type);
		// The changed value is written back through the property.
		DataInterface.localDrops = localDrops;

		// 取得演出の開始
		StopAllCoroutines();
		StartCoroutine(_startGetEffect());
	}

	/// <summary>ドロップポイント取得演出を開始する</summary>
	private IEnumerator _startGetEffect() {

		m_OneTimeEffectObj[0].SetActive(true);
		if (m_RainbowEffectObj != null) m_RainbowEffectObj.SetActive(false);

		for (int cnt = 0; cnt < m_ChildObj.Length; cnt++) {
			if (m_ChildObj[cnt] == null) {
				continue;
			}

			m_ChildObj[cnt].SetActive(false);
		}

		float time = 0f;
		float param = 0f;
		Color fcol = m_DropSpr.color;
		Color tcol = m_DropSpr.color;
		// The fade target is the current color with alpha 0.
		tcol.a = 0f;

		// フェードアウト
		while (param < 1f) {
			time += UnityEngine.Time.deltaTime;
			// Fades over 0.25 s, about 15 frames at 60 fps; param is clamped so the last frame
			// sets alpha exactly 0.
			param = time / 0.25f;
			if (param > 1f) {
				param = 1f;
			}
			Color color = Color.Lerp(fcol, tcol, param);
			m_DropSpr.Color(color);
			yield return null;
		}

		// エフェクト
		yield return StartCoroutine(WaitPartucle(m_OneTimeEffectObj[0]));

		m_OneTimeEffectObj[0].SetActive(false);
		// Destroying triggers OnDestroy, which removes the point from the cache because isGet is
		// now true.
		Destroy(gameObject);
		yield return null;
	}

	public void Appr(bool effect = false) {
		// With the radar hidden or no effect requested, the root just snaps to rest and the
		// collider is left unchanged.
		if (!Radar.instance.gameObject.activeSelf || !effect) {
			m_RootObj.transform.localPosition = new Vector3(0, 0, 0);
			return;
		}

		m_Collider.enabled = true;
		// エフェクトを有効にして、アプール
		StartCoroutine(_ApprEffect());
	}

	/// <summary>ドロップ配置エフェクト</summary>
	private IEnumerator _ApprEffect() {
		// A random delay of up to 0.5 s staggers several drops that appear together.
		yield return new WaitForSeconds(UnityEngine.Random.Range(0f, 0.5f));
		m_OneTimeEffectObj[1].SetActive(true);
		float time = 0f;
		float param = 0f;
		Color fcol = new Color(1f, 1f, 1f, 0f);
		Color tcol = new Color(1f, 1f, 1f, 1f);
		// Rises 64 units while fading in over 0.5 s; at 0.25 s param is 0.5, giving y = -32 and
		// alpha 0.5.
		Vector3 fpos = new Vector3(0f, -64f, 0f);
		Vector3 tpos = new Vector3(0f, 0f, 0f);

		// フェードイン・移動アニメ
		while (param < 1f) {
			time += UnityEngine.Time.deltaTime;
			param = time / 0.5f;
			if (param > 1f) {
				param = 1f;
			}
			Color color = Color.Lerp(fcol, tcol, param);
			m_RootObj.transform.localPosition = Vector3.Lerp(fpos, tpos, param);
			m_DropSpr.Color(color);
			yield return null;
		}

		// エフェクト
		yield return StartCoroutine(WaitPartucle(m_OneTimeEffectObj[1]));

		m_OneTimeEffectObj[1].SetActive(false);
		m_RootObj.transform.localPosition = new Vector3(0, 0, 0);
		m_DropSpr.Color(new Color(1f, 1f, 1f, 1f));

		// 当たり判定を付ける
		m_Collider.enabled = true;
	}

	/// <summary>パーティクルを待ちます</summary>
	/// <param name="obj">パーティクルオブジェクト</param>
	/// <returns>コルーチン</returns>
	public IEnumerator WaitPartucle(GameObject obj) {
		// パーティクルの最大の再生時間を取得する
		float maxTime = 0f;
		// Includes inactive children and waits for the longest duration among them.
		ParticleSystem[] particles = obj.GetComponentsInChildren<ParticleSystem>(true);
		foreach (ParticleSystem particle in particles) {
			if (maxTime < particle.duration) {
				maxTime = particle.duration;
			}
		}

		// 課された時間が終わるまで待つ
		while (maxTime > 0f) {
			maxTime -= UnityEngine.Time.deltaTime;
			yield return null;
		}
	}
}
