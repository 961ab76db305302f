/*
 * Plays the burst shown when a combo bonus is awarded for a drop colour. Load creates the effect
 * under a parent. The caller then calls Setup to move it onto that colour's drop counter in the
 * header. Start then shrinks and fades it and destroys it when the fade ends.
 */
using System.Collections;
using UnityEngine;
using briteren.framework.resource;
using app.scene.maingame;
using briteren.framework.util;
using briteren.framework.util.tween;
using uTools;
using app.data;

/// <summary>
/// ドロップボーナス取得演出
/// </summary>
public class DropBonusEffect : CoroutineBehaviour
{

    #region 静的メソッド
    /// <summary>
    /// ロードを行う。
    /// </summary>
    /// <param name="parent"></param>
    public static DropBonusEffect Load(GameObject parent)
    {
        GameObject g = ResourceManager.Instanciate(Scene.ScenePrefabDirectory + "Map/DropBonusEffect", parent);
        g.SetActive(true);

        //　セットアップ
        return g.GetComponent<DropBonusEffect>();
    }
    #endregion

    #region メソッド
    /// <summary>
    /// セットアップ
    /// </summary>
    /// <param name="type"></param>
    public void Setup(Drop.Type type)
    {

        Transform sta = null;

        switch (type)
        {
            case Drop.Type.Red:
                sta = Scene.instance.header.dropsView.redDropLocater;
                break;
            case Drop.Type.Blue:
                sta = Scene.instance.header.dropsView.blueDropLocater;
                break;
            case Drop.Type.Green:
                sta = Scene.instance.header.dropsView.greenDropLocater;
                break;
            case Drop.Type.Yellow:
                sta = Scene.instance.header.dropsView.yellowDropLocater;
                break;
            case Drop.Type.Purple:
                sta = Scene.instance.header.dropsView.purpleDropLocater;
                break;
            case Drop.Type.Rainbow:
                sta = Scene.instance.header.dropsView.rainbowDropLocater;
                break;
            default:
                // Any type not listed here uses the red counter's position.
                sta = Scene.instance.header.dropsView.redDropLocater;
                break;
        }

        var pos = sta.position;
        // This adds a fixed offset to the counter's world position.
        pos.x += 5.5f;
        pos.y += 5.5f;
        transform.position = pos;


    }
    #endregion

    #region コルーチン
    // Use this for initialization
    IEnumerator Start()
    {
        TweenController cntl = gameObject.tweenController();
        cntl.TweenScale(Vector3.one * 1.25f, Vector3.one * 0.125f, 1f, EaseType.easeOutQuint, LoopStyle.Once);
        var alphaTween = cntl.TweenAlpha(1f, 0f, 1.25f, EaseType.easeInCubic, LoopStyle.Once);

        // The alpha tween (1.25 s) runs longer than the scale tween (1 s), so the object is
        // destroyed only after both have finished.
        yield return WaitComplete(alphaTween);
        Destroy(gameObject);
    }
    #endregion
}
