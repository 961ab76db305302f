/*
 * Shows the combo counter that pops up over a collected drop. Load picks a prefab by combo size,
 * runs Setup and records the count. Setup ties the effect's life to the drop and takes a
 * drop-getting lock. It also places the effect over the drop's screen position and sets the label
 * and digit sprites. The Start coroutine then holds for about a second, grows the effect, fades it
 * out and destroys it.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using briteren.framework;
using briteren.framework.resource;
using UniRx;
using UniRx.Triggers;
using briteren.framework.util;
using briteren.framework.util.tween;
using app.scene.maingame;
using uTools;
using app.data;
using app.scene.maingame.menu.map;

public class ComboEffect : CoroutineBehaviour
{
    /// <summary>
    /// 所要時間
    /// </summary>
    static float TIME_MAX = 0.25f;

    /// <summary>
    /// ルート
    /// </summary>
    [SerializeField] GameObject m_Root;

    /// <summary>
    /// コンボ
    /// </summary>
    [SerializeField] Image m_Combo;

    /// <summary>
    /// コンボ数
    /// </summary>
    int m_ComboNum;

    /// <summary>
    /// 表示コンボ数
    /// </summary>
    [SerializeField] Image[] m_Images = new Image[2];

    #region 静的メソッド
    /// <summary>
    /// ロードを行う。
    /// </summary>
    /// <param name="comboCount"></param>
    /// <param name="drop"></param>
    /// <param name="parent"></param>
    public static ComboEffect Load(int comboCount, GameObject drop, GameObject parent)
    {
        // Combos of 10 or more use the Combo2 prefab, which takes two digit images. Smaller combos
        // use Combo1.
        var prefabname = comboCount >= 10 ? "Combo2" : "Combo1";

        GameObject g = ResourceManager.Instanciate(Scene.ScenePrefabDirectory + "Map/" + prefabname, parent);

        //　セットアップ
        var script = g.GetComponent<ComboEffect>();
        script.Setup(drop, comboCount);
        // Start runs after Load returns, so it already sees this value when it picks the scales.
        script.m_ComboNum = comboCount;

        return script;
    }
    #endregion

    #region セットアップ
    public void Setup(GameObject drop, int comboCount)
    {
        // ドロップが消えるのが先だった時は即消えるようにする
        drop.OnDestroyAsObservable()
            .Subscribe(_ =>
                {
                    // まだ自分が存在していたら
                    if (gameObject != null)
                    {
                        // The effect stops its animation and removes itself as soon as the drop it
                        // marks is destroyed. AddTo ties the subscription to this effect's own
                        // game object.
                        StopAllCoroutines();
                        Destroy (gameObject);
                    }
                    
                }).AddTo(gameObject);

        // ドロップ取得ロックをかける
        app.scene.maingame.radar.target.drop.ViewManager.instance.dropGettingLocks.get(gameObject);

        // 取得中のドロップの座標を取得
        Vector3 drawPos = Scene.instance.sceneSetting.mainCamera.WorldToScreenPoint(drop.transform.position);
        // マップのコンポーネントはスクリーンサイズの50%値に表示されるためキャンセル
        drawPos.x = (drawPos.x / Screen.width - 0.5f) * ScreenSize.screenSize.x;
        // This converts screen pixels into coordinates centred on the screen and scaled to
        // ScreenSize.screenSize, then raises the result by 64. For example, a drop at x = 810 on a
        // 1080-wide screen gives (0.75 - 0.5) × screenSize.x.
        drawPos.y = (drawPos.y / Screen.height - 0.5f) * ScreenSize.screenSize.y + 64;
        drawPos.z = 0;

        transform.localPosition = drawPos;

        
        if( comboCount > 99 )
        {
            // The count is capped at 99 so it always fits in the two digit images.
            comboCount = 99;
        }

        var headName = string.Empty;
        var sufixName = string.Empty;

        if (comboCount >= app.Define.COMBO_BONUS_COUNT)
        {
            m_Combo.sprite = uGUIHelper.GetSprite("Atlas_menu", "combo_8");
            headName = "num_bonus_";
        }
        else
        {
            m_Combo.sprite = uGUIHelper.GetSprite("Atlas_menu", "combo_");
            headName = "num_combo_";
            sufixName = "_";
        }
            

        // 10より上の時に色が違う数字を設定する
        if (comboCount >= 10)
        {
            // NOTE: int型変数の"/"演算子などでは小数点以下が破棄されることになる
            m_Images[0].sprite = uGUIHelper.GetSprite("Atlas_menu", headName + comboCount / 10 % 10 + sufixName);
            // For a normal combo of 23, the two images get "num_combo_2_" and "num_combo_3_".
            // Bonus combos use "num_bonus_" with no trailing underscore.
            m_Images[1].sprite = uGUIHelper.GetSprite("Atlas_menu", headName + comboCount % 10 + sufixName);
        }
        else
        {
            m_Images[0].sprite = uGUIHelper.GetSprite("Atlas_menu", headName + comboCount % 10 + sufixName);
        }
    }
    #endregion

    #region Start
    // Use this for initialization
    IEnumerator Start()
    {
        // Bonus combos start at 1.25 and grow to 1.4. Normal combos start at 1.0 and grow to 1.25.
        Vector3 staScale = m_ComboNum < app.Define.COMBO_BONUS_COUNT ? Vector3.one * 1.0f : Vector3.one * 1.25f;
        // 初期スケール
        m_Root.transform.localScale = staScale;

        // 少し待つ
        float time = 0f;
        // The effect holds still for a little over one second of frame time before it starts to
        // animate.
        while (time <= 1.0f)
        {
            time += Time.deltaTime;
            yield return null;
        }

        Vector3 endScale = m_ComboNum < app.Define.COMBO_BONUS_COUNT ? Vector3.one * 1.25f : Vector3.one * 1.4f;
        // スケールの拡大
        m_Root.tweenController().TweenScale(staScale, endScale, TIME_MAX, EaseType.linear, LoopStyle.Once);

        // 数字の透明化
        for (int cnt = 0; cnt < m_Images.Length; cnt++)
        {
            m_Images[cnt].gameObject.tweenController().TweenAlpha(1f, 0f, TIME_MAX, EaseType.linear, LoopStyle.Once);
        }
        // The effect waits only for the label's fade. The digit fades and the scale tween have the
        // same 0.25 s length, so they end together with it.
        yield return WaitComplete(m_Combo.gameObject.tweenController().TweenAlpha(1f, 0f, TIME_MAX, EaseType.linear, LoopStyle.Once));

        // 少し先に消すと「ドロップを取得した」位置からすぐこのエフェクトが消えて誤解を招かないようになる
        Destroy(gameObject, 0.1f);
    }
    #endregion
}
