/*
 * Plots a fading trail of dots on the radar map from reported positions. Load decides whether a
 * position gets a dot, creates it and files it into BreadCrumbsManager's two lists. dotList00
 * holds the newest dots, and dotList01 holds older dots with reduced opacity. Each dot then
 * follows the radar on its own in Update. It fades with age and is switched off once it reaches
 * ELASE_TIME seconds.
 */
using UnityEngine;
using briteren.framework.resource;
using app.scene.maingame;
using app.ui.parts;
using app.scene.maingame.radar;

public class BreadCrumb : MonoBehaviour
{
	[SerializeField] private SpriteEx m_Spr;
	private double longitude;
	private double latitude;
	private float addy;
	private System.DateTime m_DateTime;
	private float m_AlphaParam = 1f;

	public static BreadCrumb Load(double _longitude, double _latitude, int _mode, GameObject parent)
	{
		// モードが０のときは通常のプレイ地点なので軌跡描画に必要はない
		if (_mode == 0) { return null; }

		{// プロットレートによって描画できる点を制限する
			// Only a call that brings protNum to 1 and passes the distance check creates a dot. A
			// point too close to the last dot sets protNum to PROT_INTERVAL - 1. The next call
			// then wraps it to 0 and is rejected, and the call after that can plot.
			BreadCrumbsManager.instance.protNum += 1;
			BreadCrumbsManager.instance.protNum %= BreadCrumbsManager.PROT_INTERVAL;

			if (BreadCrumbsManager.instance.dotList00.Count >= 1)
			{
				BreadCrumb bread = BreadCrumbsManager.instance.dotList00[BreadCrumbsManager.instance.dotList00.Count - 1].GetComponent<BreadCrumb>();
				double dist = MapCalculator.Distance(_latitude, _longitude, bread.latitude, bread.longitude);
				
				if (dist < BreadCrumbsManager.PROT_DIST)
				{
					BreadCrumbsManager.instance.protNum = BreadCrumbsManager.PROT_INTERVAL - 1;
					return null;
				}
			}

			if (BreadCrumbsManager.instance.protNum - 1 != 0) { return null; }
		}

		GameObject obj = briteren.framework.resource.ResourceManager.Instanciate(app.scene.maingame.Scene.ScenePrefabDirectory + "Map/MovingDot", parent);
		BreadCrumb script = obj.GetComponent<BreadCrumb>();
		script.longitude = _longitude;
		script.latitude = _latitude;
		// The dot starts at zero scale. Update sets its real scale from the radar on its first
		// frame.
		obj.transform.localScale = new Vector3(0, 0, 0);

		BreadCrumbsManager.instance.dotList00.Add(obj);
		script.addy = 5;

		// 表示暦画面描画用のリストに回す
		if (BreadCrumbsManager.instance.dotList00.Count > BreadCrumbsManager.PROT_COUNT)
		{
			// When dotList00 holds more than PROT_COUNT dots, the oldest moves to dotList01. If
			// that list also overflows, its oldest dot is destroyed, so each list keeps at most
			// PROT_COUNT dots.
			BreadCrumbsManager.instance.dotList01.Add(BreadCrumbsManager.instance.dotList00[0]);
			BreadCrumbsManager.instance.dotList00.RemoveAt(0);

			if (BreadCrumbsManager.instance.dotList01.Count > BreadCrumbsManager.PROT_COUNT)
			{
				Destroy(BreadCrumbsManager.instance.dotList01[0]);
				BreadCrumbsManager.instance.dotList01.RemoveAt(0);
			}
		}

		for (int cnt = 0; cnt < BreadCrumbsManager.instance.dotList01.Count; cnt++)
		{
			BreadCrumb bread = BreadCrumbsManager.instance.dotList01[cnt].GetComponent<BreadCrumb>();
			// Older dots sit first in dotList01, so they get less opacity. With PROT_COUNT = 4,
			// the four dots get 1/5, 2/5, 3/5 and 4/5, while dots in dotList00 keep 1.
			bread.m_AlphaParam = (float)(cnt + 1) / (float)(BreadCrumbsManager.PROT_COUNT + 1);
		}

		return script;
	}

	private void Start()
	{
		m_DateTime = System.DateTime.Now;
	}

	private void Update()
	{
		// 現在の時間重い経過時間を計測、ある程度の時間が経過したら削除
		System.TimeSpan ts = System.DateTime.Now - m_DateTime;
		// An expired dot is only deactivated, not destroyed. It stays in the manager's lists until
		// the overflow step removes it.
		if (ts.TotalSeconds >= BreadCrumbsManager.ELASE_TIME)
		{
			gameObject.SetActive(false);
			return;
		}

		// そうでない場合はアルファを任意で変更する
		double _elaseTime = BreadCrumbsManager.ELASE_TIME - ts.TotalSeconds;

		// 非表示に向けて徐々に薄くしていく
		m_Spr.alpha = 1f * ((float)_elaseTime / BreadCrumbsManager.ELASE_TIME) * m_AlphaParam;
		
		{// 座標の位置	
			Vector3 _temp = Radar.instance.画面中心からの座標(longitude, latitude, Radar.instance.radarScale.zoomLv);
			_temp.y = addy;
			transform.localPosition = _temp;
		}
		
		{// Rader拡縮によるスケールの調整		
			float addPulsSc = Radar.instance.rootTransform.localScale.x;
			// Dividing by the radar root's x scale cancels the radar's zoom, so the dot keeps the
			// same on-screen size.
			transform.localScale = new Vector3(1 / addPulsSc, 1 / addPulsSc, 1 / addPulsSc);
		}
	}
}
