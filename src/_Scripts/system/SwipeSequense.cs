/*
 * Holds the input sequences that ViewManager starts for two-finger zooms and for swiping across
 * drops. Each sequence runs its own Start coroutine next to an observeEnd coroutine. observeEnd
 * sets isEnd when the fingers lift, and the main loop destroys the object once it sees the flag.
 * PinchSequense maps the ratio between the current and starting finger spread to a step change in
 * radar scale. SwipeSequense dequeues touched drops one at a time. It collects each drop, counts
 * the combo, grants one bonus per colour, plays effects and pitched sounds, and ends the combo in
 * the local drop data.
 */
using System.Collections;
using System.Collections.Generic;
using briteren.framework;
using UnityEngine;
using UniRx;
using briteren.framework.sound;

public class InputSequense : briteren.framework.util.CoroutineBehaviour
{
    /// <summary>
    /// Set only by observeEnd in the subclasses. The main coroutines poll it to know when to
    /// finish.
    /// </summary>
    protected bool isEnd { get; set; }

    protected virtual IEnumerator observeEnd()
    {
        yield return null;
    }
}

/// <summary>
/// ピンチで呼び出されるインプットシーケンス
/// </summary>
public class PinchSequense : InputSequense
{
	public IEnumerator Start()
    {
	    // The zoom is measured relative to the radar scale at the moment the pinch began, not from
	    // the scale of the previous frame.
	    var initialScale = app.scene.maingame.radar.Radar.instance.radarScale.type;

        StartCoroutine(this.observeEnd());

        while (true)
        {
            var pinchScale = this.toDeltaZoomType(this.pinch());

            if (app.scene.maingame.Scene.instance.menu != null)
            {
                // Scale types are clamped between Type.大 and Type.小. The scale controller is
                // called only when the target differs from the current type.
                var nextZoomType = Mathf.Clamp(initialScale + pinchScale, app.scene.maingame.radar.RadarScale.Type.大, app.scene.maingame.radar.RadarScale.Type.小);

                if (app.scene.maingame.radar.Radar.instance.radarScale.type != nextZoomType)
                {
                    app.scene.maingame.Scene.instance.menu.content.radarScaleController.changeRadarScaleType(nextZoomType, true);
                }
            }

            if (isEnd && this.gameObject != null)
            {
                // Destroy takes effect at the end of the frame, which also stops this endless
                // loop.
                Destroy(this.gameObject);
            }

            yield return null;
        }

       
	}

    public int toDeltaZoomType(float pinch)
    {
        int result = 0;

        // Spreading the fingers lowers the type and pinching raises it. For example, a ratio of
        // 1.3 gives -1 and a ratio of 0.6 gives +1. Ratios from 0.75 up to 1.25 change nothing.
        if (pinch < 0.5f)
        {
            result = 2;
        }
        else if (pinch < 0.75f)
        {
            result = 1;
        }
        else if (pinch < 1.25f)
        {
            result = 0;
        }
        else if (pinch < 1.5f)
        {
            result = -1;
        }
        else
        {
            result = -2;
        }

        return result;
    }

    public float pinch()
    {
        var input = DirectInput.instance;

        var begin = Vector2.Distance(input.drag[0].begin, input.drag[1].begin);
        var current = Vector2.Distance(input.drag[0].pos, input.drag[1].pos);
            
        // The result is the current spread of the two touches divided by their spread when the
        // touches began.
        return current / begin;
    }

    /// <summary>
    /// 画面から指が離されたことを監視する
    /// </summary>
    /// <returns></returns>
    protected override IEnumerator observeEnd()
    {
        while (true)
        {
            if (DirectInput.instance.touchCount < 2)
            {
                this.isEnd = true;
                break;
            }

            yield return null;
        }

    }
}

/// <summary>
/// フリックで呼び出されるインプットシーケンス
/// </summary>
public class SwipeSequense : InputSequense
{
    // 音をずらす用
    private static float[] T_PITCH = new float[]{
            0.000000f,   // SE_1
            0.059463f,   // SE_2
            0.122462f,   // SE_3
            0.189207f,   // SE_4
            0.259921f,   // SE_5
            0.334840f,   // SE_6
            0.414214f,   // SE_7
            0.498307f,   // SE_8
            0.587401f,   // SE_9
            0.681793f,   // SE_10
            0.781797f,   // SE_11
            0.887749f,   // SE_12
    };

    // 現時点でリストに触れた点を保持しておく
    private Queue<DropPointDrawer> _swiped = new Queue<DropPointDrawer>();

    /// <summary>
    /// This checks only the drawers still waiting in the queue.
    /// </summary>
    public bool contain(DropPointDrawer target)
    {
        return this._swiped.Contains(target);
    }

    public void add(DropPointDrawer dropPointDrawer)
    {
        if (dropPointDrawer != null)
        {
            this._swiped.Enqueue(dropPointDrawer);
        }
    }

    public IEnumerator Start()
    {
        // スワイプ中は入力が受け付けないように制限する
        briteren.framework.Managers.inputManager.inputLock(this.gameObject, 5f);
        // The lock is keyed by this object, so ViewManager.isDropCollecting reports true while the
        // swipe runs.
        app.scene.maingame.radar.target.drop.ViewManager.instance.dropGettingLocks.get(this.gameObject);
        
        StartCoroutine(this.observeEnd());


		Debug.Log("---DropSwipeStart---");

        var comboCount = 1;

        // link済みドロップ
        var types = new List<app.data.Drop.Type>();
        var bonus = new HashSet<app.data.Drop.Type>();

        
        while (true)
        {
            // The end of the swipe is checked only while the queue is empty. Drops still queued
            // when the fingers lift are all processed first.
            while (this._swiped.Count == 0)
            {
                if (this.isEnd)
                {
                    var local = app.data.DataInterface.localDrops;
                    // The local drop data is read, changed with comboEnd and then assigned back,
                    // so the setter sees the change.
                    local.comboEnd(bonus);
                    app.data.DataInterface.localDrops = local;

					Debug.Log("---DropSwipeEnd---");

                    Destroy(this.gameObject);
                    yield break;
                }

                yield return null;
            }
            
            // The first drop gets combo count 1, and each later drop adds one.
            var dropPointDrawer = this._swiped.Dequeue();
            types.Add(dropPointDrawer.dropPoint.type);

            dropPointDrawer.get();

            var isComboBonus = false;

            // ボーナス追加処理
            if (comboCount >= app.Define.COMBO_BONUS_COUNT && bonus.Add(dropPointDrawer.dropPoint.type))
            {              
                // HashSet.Add returns false for a colour already in the set, so each colour earns
                // at most one bonus per swipe, and only once the count reaches COMBO_BONUS_COUNT.
                isComboBonus = true;
            }

            this.onCombo(dropPointDrawer, comboCount, isComboBonus);

            comboCount++;

            // Drops are processed at most one per 0.125 s, so a fast swipe plays out as a timed
            // chain.
            yield return new WaitForSeconds(0.125f);
        }
    }


    public void onCombo(DropPointDrawer dropPointDrawer, int comboCount, bool isComboBonus)
    {
        // コンボ2以上の場合
        if (comboCount >= 2)
        {
            // The first drop of a swipe shows no combo number. Numbers start from the second drop.
            app.scene.maingame.radar.target.drop.ComboEffect.Load(comboCount, dropPointDrawer.gameObject, app.scene.maingame.Scene.instance.sceneSetting.uGuiMiddleLayers);
        }

        // ボーナスコンボ取得演出
        if (isComboBonus == true)
        {
            var effect = app.scene.maingame.radar.target.drop.DropBonusEffect.Load(app.scene.maingame.Scene.instance.sceneSetting.uGuiMiddleLayers);
            effect.Setup(dropPointDrawer.dropPoint.type);
        }

        // ドロップの効果音もどきの再生
        
        var playOption = new PlayOption
        {
            pitch = 1f + comboCount / 12 + T_PITCH[comboCount % 12],
        };

        // The pitch is 1 plus the integer quotient comboCount / 12, plus T_PITCH[comboCount % 12].
        // For example, combo 14 gives 1 + 1 + 0.122462 = 2.122462, and combo 12 gives exactly 2.
        briteren.framework.Managers.soundManager.requestPlay(app.sound.SoundResourcesList.Type.ドロップ取得, playOption);

        // レインボードロップを取得した場合は専用の効果音を再生する
        if (dropPointDrawer.dropPoint.type == app.data.Drop.Type.Rainbow)
        {
            briteren.framework.Managers.soundManager.requestPlay(app.sound.SoundResourcesList.Type.レインボードロップ取得, null);
        }
    }


    /// <summary>
    /// 画面から指が離されたことを監視する。
    /// </summary>
    /// <returns></returns>
    protected override IEnumerator observeEnd()
    {
        while (true)
        {
            // The swipe ends only when no finger is touching at all. A pinch ends as soon as fewer
            // than two fingers remain.
            if (DirectInput.instance.touchCount == 0)
            {
                this.isEnd = true;
                break;
            }

            yield return null;
        }

    }
}
