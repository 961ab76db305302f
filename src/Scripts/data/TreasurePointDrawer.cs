/*
 * Draws one treasure point on the radar map and handles taps on it. setup stores the point and
 * starts a download of its image atlas into a cache that all drawers share. A static lock guards
 * that download, and isDownloading exposes the lock. Each frame, Update first shows or hides the
 * object by stamp, pickup, schedule and master-data rules. Once the atlas is loaded, it sets
 * frame, tint, effect, countdown, scale, facing and position from the radar. A tap passes search,
 * range and link checks before starting the get flow, which receives this drawer and can call its
 * success, error and effect methods.
 */
using app.data;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using briteren.framework.Define;
using briteren.framework.util;
using briteren.framework.scene;
using briteren.framework.game;
using briteren.framework.resource;
using briteren.framework.Managers;
using briteren.framework.request;
using app.scene.maingame;
using app.scene.maingame.game;
using app.scene.maingame.common.eventBanner;

/// <summary>
/// 多機能トレジャー画像のダウンロード及び描画を担うクラス
/// </summary>
public class TreasurePointDrawer : CoroutineBehaviour
{

    [SerializeField]
    GameObject m_TrsureObj;

    [SerializeField]
    FreeSprite m_TrsureSpr;

    [SerializeField]
    GameObject m_EffectRoot;

    [SerializeField]
    GameObject m_TimeObj;

    [SerializeField]
    app.ui.parts.SpriteEx[] m_Spr = new app.ui.parts.SpriteEx[4];

    [SerializeField]
    Vector3[] m_一桁の時の座標 = new Vector3[4];

    [SerializeField]
    Vector3[] m_二桁の時の座標 = new Vector3[4];

    GameObject m_CollectEffectObj = null;

    /// <summary>
    /// This is the atlas key for this point, stampType / 64, while the remainder picks the frame in
    /// updateState; stampType 130 gives key 2 and frame 2.
    /// </summary>
    int m_TextureId = 0;

    public TreasurePoint m_Data = null;

    /// <summary>
    /// Shared by all drawers. A key that maps to null marks a download that is in progress or has
    /// failed, and Update keeps the treasure hidden until a texture arrives.
    /// </summary>
    public static Dictionary<int, Texture2D> m_TextureList = new Dictionary<int, Texture2D>();

    /// <summary>
    /// A drawer takes this lock when it starts a download. It keeps the lock until the atlas
    /// arrives or the failure dialog is dismissed, so isDownloading stays true the whole time.
    /// </summary>
    static Locks _locks = new Locks();

    bool m_IsCollectEffect = false;

    [SerializeField]
    Collider m_Colloder;

    public TreasurePoint data
    {
        get { return m_Data; }
        set { m_Data = value; }
    }

    static public TreasurePointDrawer create(GameObject parent)
    {
        var prefab = ResourceManager.Instanciate(app.scene.maingame.Scene.ScenePrefabDirectory + "Map/TreasurePoint", parent);
        prefab.SetActive(true);
        return prefab.GetComponent<TreasurePointDrawer>();
    }

    public void setup(TreasurePoint treasurePoint)
    {
        // The download takes the point as an argument, so it can run before m_Data is assigned.
        this.トレジャー画像ダウンロード(treasurePoint);

        this.m_Data = treasurePoint;

        this.m_EffectRoot.SetActive(false);

        this.m_TimeObj.SetActive(false);

        this.m_TrsureObj.SetActive(false);
    }

    #region 
    static public bool isDownloading
    {
        get { return _locks.isLocked; }
    }

    public void トレジャー画像ダウンロード(TreasurePoint treasurePoint)
    {
        m_TextureId = treasurePoint.stampType / 64;

        // Only the first drawer to see a key downloads; the null placeholder stops later drawers
        // with the same key from starting a second download.
        if (m_TextureList.ContainsKey(m_TextureId) == false)
        {
            _locks.get(this.gameObject);
            m_TextureList[m_TextureId] = null;
            //リソース/画像取得
            Debug.Log("トレジャー画像アトラスダウンロード開始");
            var url = "map/TresureAtlas.png";
            var downloader = new Downloader()
            {
                url = App.imageServer + url,
                header = app.web.api.ApiCrypto.defaltHeaders,
            };
            // A texture of 8x8 or smaller counts as a failure, just like an exception. Both show
            // the retry dialog, and the lock stays held until that dialog's OK.
            DownloadCache.loadTexture2DFromCacheOrDownload(downloader, App.imageCachePath + url,
                //成功
                texture2D =>
                {
                    //ダミー画像だった場合
                    if (texture2D.width <= 8 && texture2D.height <= 8)
                    {
                        Debug.Log("トレジャー画像アトラスダウンロード: 失敗");
                        this.トレジャー画像ダウンロード失敗ダイアログ作成();
                    }

                    //問題なければ
                    else
                    {
                        Debug.Log("トレジャー画像アトラスダウンロード: 成功");
                        m_TextureList[this.m_TextureId] = texture2D;
                        _locks.release(this.gameObject);
                    }
                },
                //失敗
                exception =>
                {
                    Debug.Log("トレジャー画像アトラスダウンロード: 失敗");
                    this.トレジャー画像ダウンロード失敗ダイアログ作成();
                }
             );
        }
    }

    public app.ui.parts.dialog.Dialog トレジャー画像ダウンロード失敗ダイアログ作成()
    {
        return app.ui.OKボタン付きダイアログファクトリ.メッセージダイアログ作成(
            "トレジャー画像再ダウンロード",
            null,
            Messages.GetMessage("トレジャーの更新に失敗しました。"),
            () =>
            {
                // Removing the placeholder lets a later setup with this key download again; on
                // failure this is the only place the lock is released.
                m_TextureList.Remove(m_TextureId);
                _locks.release(this.gameObject);
            },
            null,
            true
        );
    }
    #endregion

    public bool スタンプMAX状態()
    {
        var treasureAwards = DataInterface.treasureAwards;
        // Any exception during the lookup is logged and treated as not complete.
        try
        {
            if (treasureAwards.ContainsKey(data.stampType) == true)
            {
                return treasureAwards[data.stampType].isCompleteStamps;
            }
            return false;
        }
        catch
        {
            Debug.Log("Exception: スタンプMAX状態?");
        }
        return false;
    }

    public bool スケジュール期限内()
    {
        if (!data.isOpen)
        {
            return false;
        }
        if (data.isExpirated)
        {
            return false;
        }
        return true;
    }

    public bool 既に取得済み()
    {
        var id = data.treasurePointID;
        if (DataInterface.getTreasurePoints.Contains(id))
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// 特殊な項目
    /// ビンゴや多機能トレジャーは報酬が無くても出現できてしまう
    /// </summary>
    /// <returns></returns>
    bool 報酬マスタに記載がない()
    {
        // True when no master award has a taid equal to stampType; updateActivity then hides the
        // point.
        var awards = DataInterface.masterData.treasureAwards;
        return
            awards.Where(award => award.taid == data.stampType)
                .Count() == 0;
    }

    /// <summary>
    /// Hides the object when its stamps are complete, it was already got, it is closed or expired,
    /// or it has no award, and shows it otherwise. SetActive is called only when the state actually
    /// changes.
    /// </summary>
    public bool updateActivity()
    {
        if (スタンプMAX状態() || 既に取得済み() || !スケジュール期限内() || 報酬マスタに記載がない())
        {
            if (this.gameObject.activeSelf)
            {
                this.gameObject.SetActive(false);
            }
        }
        else
        {
            if (!this.gameObject.activeSelf)
            {
                this.gameObject.SetActive(true);
            }
        }

        return false;
    }

    void Update()
    {
        if (this != null)
        {
            if (this.gameObject != null)
            {
                // Visibility is updated before the early returns, so it keeps being applied even
                // after the point is got or while the collect effect runs.
                this.updateActivity();

                if (data.isGet)
                {
                    return;
                }

                if (m_IsCollectEffect)
                {
                    return;
                }
            }
            else
            {
                return;
            }
        }
        else
        {
            return;
        }

        //テクスチャー更新
        if (m_TextureList.ContainsKey(m_TextureId) == false)
        {
            return;
        }

        // Drawing waits until this key's atlas is in the cache and non-null; until then the
        // treasure object stays hidden.
        m_TrsureSpr.sharedTexture = m_TextureList[m_TextureId];

        if (m_TrsureSpr.sharedTexture == null)
        {
            m_TrsureObj.SetActive(false);
            return;
        }

        m_TrsureObj.SetActive(true);

        this.updateState();
        this.updateTransform();
    }

    /// <summary>
    /// トレジャーステータスの更新
    /// </summary>
    void updateState()
    {
        var active = true;
        var isInGetRange = Rader.instance.トレジャー取得可能範囲内か(data.longitude, data.latitude);
        var isAroundArea = false;

        // Event points always count as searched, wherever they are; other points must be inside
        // the searched area to show their real frame.
        if (this.data is EventTreasurePoint)
        {
            isAroundArea = true;
        }
        else
        {
            isAroundArea = Rader.instance.サーチ済みでサーチ範囲内か(data.longitude, data.latitude);
        }

        // An unsearched point shows frame 0 and falls into the grey, no-effect branch below, even
        // when it is within get range.
        if (isAroundArea)
        {
            //トレジャー画像設定
            m_TrsureSpr.animNum = data.stampType % 64;
        }
        else
        {
            m_TrsureSpr.animNum = 0;
        }

        // Full colour and the range effect appear only when the point is both searched and within
        // get range; otherwise it is tinted half grey.
        if (isAroundArea && isInGetRange != false)
        {
            //トレジャーその他画像設定
            m_TrsureSpr.color = new Color(1.0f, 1.0f, 1.0f, 1.0f);
            m_EffectRoot.SetActive(true);
        }
        else
        {
            //トレジャーその他画像設定
            m_TrsureSpr.color = new Color(0.5f, 0.5f, 0.5f, 1.0f);
            m_EffectRoot.SetActive(false);
        }

        //残り時間の時は
        m_TimeObj.SetActive(false);

        //リーダ縮率が近距離・中距離以外表示停止
        if ( (Rader.instance.raderScale.type == RaderScale.TYPE_LARGE) || (Rader.instance.raderScale.type == RaderScale.TYPE_MIDDLE))
        {
             // The countdown shows only at the LARGE and MIDDLE scale types, and only when
             // TimeDraw reports that less than an hour remains.
             m_TimeObj.SetActive(TimeDraw(data.finish));
        }

        m_Colloder.enabled = active;
    }

    public void updateTransform()
    {
        //トレジャースケール
        float scale = this.toScaleFromZoomLevel();
        this.transform.localScale = new Vector3(scale, scale, scale);

        //メインカメラの向き変更
        Vector3 camera_forward = app.scene.maingame.Scene.instance.sceneSetting.mainCamera.gameObject.transform.forward;
        // Aims along the camera's forward direction rather than at its position, so every marker
        // faces the same way.
        m_TrsureObj.transform.LookAt(m_TrsureObj.transform.position + camera_forward);

        //ワールド座標変更
        Vector3 pos = Rader.instance.画面中心からの座標(data.longitude, data.latitude, Rader.instance.raderScale.zoomLv);

        // Position is recomputed every frame from the point's coordinates and the radar's current
        // zoom level.
        transform.localPosition = pos;
    }

    /// <summary>
    /// ズームレベルからスケールを取得
    /// </summary>
    /// <returns></returns>
    private float toScaleFromZoomLevel()
    {
        var scale = 1f;

        // Every type except LARGE also hides the range effect. Update calls this after
        // updateState, so this overrides any effect updateState turned on. A type not listed keeps
        // scale 1.
        switch (Rader.instance.raderScale.type)
        {
            //近距離
            case RaderScale.TYPE_LARGE:
                //何もしない
                break;
            //中距離
            case RaderScale.TYPE_MIDDLE:
                m_EffectRoot.SetActive (false);
                scale = 0.5f;
                break;
            //遠距離
            case RaderScale.TYPE_SMALL:
                m_EffectRoot.SetActive(false);
                scale = 0.25f;
                break;
            case RaderScale.TYPE_DEBUG:
                m_EffectRoot.SetActive(false);
                scale = 0.25f;
                break;
        }
        return scale;
    }

    public bool TimeDraw(DateTime? endTime)
    {
        TimeSpan remainTimeSpan;
        int minutes = 0;

        // Returns false and leaves the digits untouched when there is no end time or when 60 or
        // more minutes remain.
        if (endTime.HasValue == false)
        {
            return false;
        }

        //残り時間設定
        remainTimeSpan = (TimeSpan)(endTime - Framework.clientTime);

        if (remainTimeSpan.TotalMinutes >= (60 * 1))
        {
            return false;
        }

        //分
        minutes = (int)remainTimeSpan.TotalMinutes;

        // All four sprites move to the one- or two-digit layout, but only elements 1 and 2 get
        // digit textures. 35 minutes shows 3 and 5; 7 minutes hides the tens sprite and shows 7.
        int i = 0;
        for (; i < 4; i++)
        {
            if ( minutes < 10)
            {
                m_Spr[i].transform.localPosition = m_一桁の時の座標[i];
            }
            else
            { 
                m_Spr[i].transform.localPosition = m_二桁の時の座標[i];
            }
        }

        m_Spr[1].gameObject.SetActive ( minutes >= 10 );

        m_Spr[1].textureName = "num_white_" + (minutes / 10).ToString();
        m_Spr[2].textureName = "num_white_" + (minutes % 10).ToString();

        return true;
    }

    /// <summary>
    /// Checks run in order and stop at the first failure: input permission, a get already running,
    /// an unsearched point (event points skip this), out of range, and no link. Only the first two
    /// return silently; the rest each create a dialog.
    /// </summary>
    public void OnPointerUp()
    {
        //入力検査
        if (Rader.InputPermitCheck() == false)
        {
            return;
        }

        //トレジャー取得演出中だった場合取得できない
        if (TreasureDrawerManager.instance.isGetting)
        {
            return;
        }

        //サーチ済み未サーチ判定
        if ((this.data is EventTreasurePoint) == false &&
                 Rader.instance.サーチ済みでサーチ範囲内か(data.longitude, data.latitude) == false)
        {
            this.未サーチのトレジャーをタップした際のダイアログ作成();
            return;
        }

        //取得範囲外判定
        if (Rader.instance.トレジャー取得可能範囲内か(data.longitude, data.latitude) == false)
        {
            this.取得範囲外のトレジャーをタップした際のダイアログ作成();
            return;
        }

        //パズドラ連動してる？
        if (App.link.isLinked == false)
        {
            var dialog = app.scene.maingame.common.Link2PadDialogFactory.パズドラ連動を促すダイアログ作成();
            return;
        }

        this.StartCoroutine(this.トレジャー取得());
    }

    public IEnumerator トレジャー取得()
    {
        //タップスト防止
        m_Colloder.enabled = false;

        // The collider was disabled just before this so repeated taps can't start the flow twice;
        // the error handler below turns it back on.
        yield return WaitComplete(
            app.flow.treasure.Get.create(this)
                .start()
        );
    }

    public void トレジャー取得成功時処理()
    {
        // Once isGet is true, Update returns before drawing, so the marker stops updating its
        // sprite and position.
        data.isGet = true;
    }

    public void トレジャー取得エラー時処理()
    {
        // Clears isGet and the effect flag and re-enables the collider, so the player can tap to
        // try again.
        data.isGet = false;
        m_IsCollectEffect = false;
        m_Colloder.enabled = true;
    }

    /// <summary>
    /// トレジャーを取得してもらうまでの演出
    /// </summary>
    public IEnumerator トレジャー取得演出()
    {
        // Plays the sound and hides the range effect. On first use it creates the burst effect and
        // waits one frame. It then fades the treasure and the countdown digits to transparent over
        // 0.25 seconds, waits 0.35 seconds, and hides the burst.
        Managers.soundManager.requestPlay(SoundResourcesList.Type.トレジャー取得);

        this.m_EffectRoot.SetActive(false);

        //トレジャー花火表示
        if (m_CollectEffectObj == null)
        {
            m_CollectEffectObj = ResourceManager.Instanciate( app.scene.maingame.Scene.ScenePrefabDirectory + "Map/Eff_TresurePoint_Collect", this.m_TrsureObj);
            yield return null;
        }

        this.m_CollectEffectObj.SetActive(true);

        #region 時間表示も消す
        // Inactive sprites are included, so hidden digits fade along with the visible ones.
        var objList = this.m_TimeObj.GetComponentsInChildren<app.ui.parts.SpriteEx>(true);
        #endregion

        //トレジャー消す演出
        {
            float time = 0.0f;
            float param = 0.0f;

            Color fCol = this.m_TrsureSpr.color;
            Color tCol = this.m_TrsureSpr.color;
            tCol.a = 0.0f;

            // param is clamped to 1 so the last frame lands exactly on transparent; with
            // 0.1-second frames it goes 0.4, 0.8, then 1.2 clamped to 1, and the loop ends.
            while (param < 1f)
            {
                time += UnityEngine.Time.deltaTime;
                param = time / 0.25f;

                if (param > 1.0f)
                {
                    param = 1.0f;
                }
                Color col = Color.Lerp(fCol, tCol,param);

                this.m_TrsureSpr.Color(col);
                #region 時間表示も消す
                foreach (var obj in objList)
                {
                    obj.color = col;
                }
                #endregion
                yield return null;
            }
        }

        {
            var particleList = this.gameObject.GetComponentsInChildren<ParticleSystem>(true);
            yield return new WaitForSeconds(0.35f);
        }

        this.m_CollectEffectObj.SetActive(false);
    }

    app.ui.parts.dialog.Dialog 未サーチのトレジャーをタップした際のダイアログ作成()
    {
        var title = "未サーチのトレジャーをタップ";
        var logTitle = Messages.GetMessage("「？」トレジャー");
        var content = Messages.GetMessage("「？」トレジャー/文言");

        // The OK callback is empty, so the dialog only informs the player; it also gets the
        // default back key action.
        return app.ui.OKボタン付きダイアログファクトリ.メッセージダイアログ作成(
            title,
            logTitle,
            content,
            () =>
            {
            }
          , null
          , true
        )
        .setupDefaultBackKeyAction();
    }

    app.ui.parts.dialog.Dialog 取得範囲外のトレジャーをタップした際のダイアログ作成()
    {
        var title = "取得範囲外のトレジャーをタップ";
        var logTitle = Messages.GetMessage("トレジャーにタッチ");
        var content = Messages.GetMessage("トレジャーにタッチ/文言");

        // Same informational dialog, shown when the point is searched but outside the get range.
        return app.ui.OKボタン付きダイアログファクトリ.メッセージダイアログ作成(
            title,
            logTitle,
            content,
            () =>
            {
            }
            , null
            , true
        )
        .setupDefaultBackKeyAction();
    }
}
