/*
 * Manages the drop-point markers on the radar map and turns touches on them into collection or
 * zoom input. Drop points from the shared search data become DropPointDrawer markers through
 * locate, but only at the drop-treasure radar scale. Each frame Update checks the input. A single
 * touch on a marker queues it into a SwipeSequense, and two touches near the screen centre start a
 * PinchSequense. Other code reads dropGettingLocks through the static instance, and
 * isDropCollecting stays true while that lock is held.
 */
using System.Collections.Generic;
using UnityEngine;
using UniRx;
using UniRx.Triggers;
using briteren.framework.util;
using app.data;

namespace app.scene.maingame.radar.target.drop
{
/// <summary>
/// マップ上に表示されているドロップポイントをコントロールする。
/// </summary>
public class ViewManager : CoroutineBehaviour  
{
    private static ViewManager _instance;
    public static ViewManager instance { get { return _instance; } }

    /// <summary>
    /// このスワイプシーケンスが実行中は、ドロップが取得できないようにする。
    /// 
    /// ドロップ取得演出に使用
    /// </summary>
    private SwipeSequense _swipeSequense;

    private PinchSequense _pinchSequense;

    // ドロップポイント描画オブジェクトリスト
    private List<DropPointDrawer> _dropPointDrawers = new List<DropPointDrawer>();

    // 取得中は
    private Locks _dropGettingLocks = new Locks();
    public Locks dropGettingLocks { get { return _dropGettingLocks; } }

    /// <summary>
    /// ComboEffect and SwipeSequense each take this lock with their own game object.
    /// </summary>
    public bool isDropCollecting { get { return dropGettingLocks.isLocked; } }

    void Awake()
    {
        // Whichever instance ran Awake last becomes the one that instance returns.
        _instance = this;
    }

    private DropPointDrawer createDropPointDrawer(DropPoint dropPoint)
    {
        var ret = DropPointDrawer.create(dropPoint, gameObject);

        _dropPointDrawers.Add(ret);
        // 消えたらリストから削除してしまう
        ret.OnDestroyAsObservable().Subscribe(_ => {
                // Each marker removes itself from the list when it is destroyed, so the list
                // tracks only live markers.
                _dropPointDrawers.Remove(ret);
            }).AddTo(gameObject);

        return ret;
    }


    /// <summary>
    /// ドロップポイント描画オブジェクトリストをクリアする。
    /// </summary>
    public void clear()
    {
        foreach (var dropPointDrawer in _dropPointDrawers)
        {
            // Unity's overloaded null check skips markers that are already destroyed. Destroy is
            // deferred to the end of the frame, so the removal callbacks cannot change the list
            // during this loop. When they do fire later, they find nothing left to remove.
            if (dropPointDrawer != null)
            {
                Destroy(dropPointDrawer.gameObject);
            }
        }

        _dropPointDrawers.Clear();
    }

    public void restoreFromLocalSave()
    {
		List<DropPoint> dropPointsDeleted = new List<DropPoint>();

		// 取得済みのものは除外
		foreach( var drop in DataInterface.search.dropPoints )
		{
			if( drop.isGet )
			{
				dropPointsDeleted.Add(drop);
			}
		}

		// Collected points are removed in a second pass, after the enumeration of the same
		// collection has finished.
		foreach( var point in dropPointsDeleted )
		{
			DataInterface.search.dropPoints.Remove(point);
		}

		locate(DataInterface.search.dropPoints, false);
    }

    private void locate(DropPoints dropPoints, bool appearEffect)
    {
		// ドロップポイントのセットアップ

		#region ドロップ初期化 - 前と同じ色の材料
		{
			// At any other radar scale nothing is drawn. Points added through addNewDropPoints
			// still stay in the shared data.
			if (Radar.instance.radarScale.type == (int)ScaleType.DROP_TRESURE)
			{
				foreach (var drop in dropPoints)
				{
					if (drop != null)
					{
						DropPointDrawer dropDrawer = createDropPointDrawer(drop);
						
						// ドロップポイントスプライト初期設定
						dropDrawer.Appr(appearEffect);
					}
				}
			}
		}
        #endregion
    }
    
    /// <summary>
    /// 新しいドロップポイントのリストを受け取り、描画します。
    /// </summary>
    /// <param name="newDropPoints">New drop points.</param>
    public void addNewDropPoints(DropPoints newDropPoints)
    {
        foreach (var dropPoint in newDropPoints)
        {
            DataInterface.search.dropPoints.Add(dropPoint);
        }

        // Only the newly received points get markers, and they get the appear effect. Markers for
        // earlier points are left as they are.
        locate(newDropPoints, true);
    }

    public void Update()
    {
        if (Radar.InputPermitCheck() == false)
        {
            return;
        }

		// ドロップ取得中はアクションをさせない
		if (treasure.ViewManager.instance.isGetting)
		{
			return;
		}

        checkInput();
    }
    
    void checkInput()
    {
        if (DirectInput.instance.touchCount == 1)
        {
            // タップが通過せずに開始時から欠片上にあるかどうか
		    DropPointDrawer target = raycastCheck();
			
		    if (target != null)
            {
                // Every frame the finger rests on a marker, swiped is called on it. The queue
                // check below keeps that marker from being queued twice while it waits.
                target.swiped();
                
                // スワイプシーケンスを起動
                if (this._swipeSequense == null)
                {
                    // The sequence destroys its own object when the swipe ends. Unity's overloaded
                    // == then makes this field compare as null, so the next swipe creates a new
                    // one.
                    this._swipeSequense = this.gameObject.createEmptyGameObject("SwipeSequense").AddComponent<SwipeSequense>();
                }
                
                if (this._swipeSequense.contain(target) == false)
                {
                    this._swipeSequense.add(target);
                }
                
            }
        }
        else if (DirectInput.instance.touchCount >= 2)
        {
            // While a swipe sequence exists, a second finger never starts a pinch.
            if (this._swipeSequense != null)
            {	// スワイプで何かを取得中は何もしない　微妙にピンチしてる時に取得しちゃうと意味不明になる
                return;
            }

		    const float TouchDistance = 0.4f;
    
		    {// //スクリーンサイズが一定ではないため、比率を求める
                Vector3 screenRatio = ScreenSize.screenSize;
                // The y offset is scaled by height over width, so distances on both axes are
                // measured alike. On a 1080×1920 screen, touches at point (0.6, 0.6) become (0.1,
                // 0.178), about 0.204 from the centre, which is under 0.4.
                float ratio = screenRatio.y / ScreenSize.screenSize.x;

                Vector2 aspRatio0 = DirectInput.instance.drag[0].point - new Vector2(0.5f, 0.5f);
                Vector2 aspRatio1 = DirectInput.instance.drag[1].point - new Vector2(0.5f, 0.5f);

                // 比率を演算
                aspRatio0.y = aspRatio0.y * ratio;
                aspRatio1.y = aspRatio1.y * ratio;

                float sa0 = Vector2.Distance(aspRatio0, Vector2.zero);
                float sa1 = Vector2.Distance(aspRatio1, Vector2.zero);

                // A pinch starts only when both touches are within 0.4 of the centre and no pinch
                // sequence is already running.
                if (sa0 < TouchDistance && sa1 < TouchDistance && this._pinchSequense == null)
                {
                    this._pinchSequense = this.gameObject.createEmptyGameObject("PinchSequense").AddComponent<PinchSequense>();
                }
            }
        }
    }

    // スクリーンからのレイキャストでタップしているドロップを調べる
    public DropPointDrawer raycastCheck()
    {
        // 指マークのカメラから座標を画面座標として設定する
        Ray ray = DirectInput.instance.targetCamera.ScreenPointToRay(DirectInput.instance.drag[0].raw);
        // Rayが目標として調べる座標
        RaycastHit hit = new RaycastHit();
        // ここにTrueが入るとドロップを取得する
        // 1000はRayの発射距離、-1はあらゆる座標を障害として対象にすることを表す
        // 指定したレイヤにある当たり判定にぶつかるとTrueを返す

        if (Physics.Raycast(ray.origin, ray.direction, out hit, 1000, -1))
        {
            // ぶつかったオブジェクトがドロップ判定用のオブジェクトか調べる
            DropTapCollision dropTapCollision = hit.collider.gameObject.GetComponent<DropTapCollision>();
            
            // ラキャストにぶつかったオブジェクトが判定用だった時
            if (dropTapCollision != null)
            {
                // 判定用オブジェクトの親オブジェクトからドロップ描画クラスを取得
                return dropTapCollision.m_ParentObj.GetComponent<DropPointDrawer>();
            }
        }

        // ドロップが取れなければNullをかえす
        return null;
    }
}
}
