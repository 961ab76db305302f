/*
 * Shared state for plotting breadcrumb dots on the radar: two lists of dot objects, a thinning
 * counter and the tuning constants. It is a single component, either placed in the scene and
 * registered in Awake or added to Radar.instance.breadCrumbsRoot on the first read of instance.
 */
using System.Collections.Generic;
using UnityEngine;
using app.scene.maingame.radar;

/// <summary>
/// レーダー上の移動の軌跡(BreadCrumb)の点を管理する。
/// </summary>
public class BreadCrumbsManager : MonoBehaviour
{
	// 一つのリストに持つ点の数
	public const int PROT_COUNT = 20;
	// 何回に一回点を打つか
	public const int PROT_INTERVAL = 3;
	// 直前の点からこの距離(m)より近ければ点を打たない
	public const double PROT_DIST = 10.0;
	// 点が消えるまでの時間(秒)
	public const float ELASE_TIME = 600f;

	private static BreadCrumbsManager _instance;

	// 軌跡の点は Radar の breadCrumbsRoot に並ぶので、その上で管理する
	public static BreadCrumbsManager instance
	{
		get
		{
			if (_instance == null)
			{
				// This lazy path needs Radar.instance to exist at the first read.
				_instance = Radar.instance.breadCrumbsRoot.AddComponent<BreadCrumbsManager>();
			}
			return _instance;
		}
	}

	// 新しい点のリスト
	public List<GameObject> dotList00 = new List<GameObject>();
	// 古くなった点のリスト(徐々に薄く表示する)
	public List<GameObject> dotList01 = new List<GameObject>();
	// プロットの間引き用カウンタ
	public int protNum = 0;

	private void Awake()
	{
		// A manager placed in the scene registers itself here, so the getter does not add a second
		// one; a later Awake replaces the earlier instance.
		_instance = this;
	}
}
