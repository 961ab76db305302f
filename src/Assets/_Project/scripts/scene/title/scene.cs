/*
 * Runs the title screen. Start first cleans up, then wires the buttons and the back key in setup,
 * and fades in. It then plays the title jingle and runs the startup checks one after another. Only
 * once every check has returned does it show the banner, the restore button (when DataInterface
 * allows it) and the start button. The _started flag is shared by the start handler and the
 * back-key handler, so after the first start tap neither one acts again. OnDestroy clears the flow
 * and dialog managers, which are shared through the static Managers.
 */
namespace app.scene.title {
using briteren.library;
using briteren.framework;
using briteren.framework.resource;
using briteren.framework.scene;
using briteren.framework.request;
using briteren.framework.sound;
using briteren.framework.extension;

using app.scene.maingame.menu.collection;
using app.sound;
using app.data;
using app.ui.dialog;
using app.ui.window.review;
using app.runtime.flow;
using app.flow;
using app.scene.sync;

using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;

using LitJson;
using UniRx;

public class Scene : briteren.framework.scene.Scene {
  [SerializeField] private Text _id;
  [SerializeField] private Text _version;
  [SerializeField] private Button _startButton;
  [SerializeField] private Banner _banner;
  [SerializeField] private Button _dataRestoreButton;

  /// <summary>
  /// Set once by the first accepted start tap and never cleared, so the scene change is requested
  /// only once and the back key is ignored from then on.
  /// </summary>
  bool _started;

  static public string ScenePrefabDirectory {
    get { return Define.Prefab.SCENE + "Title/"; }
  }

  public static void Register() {
    SceneManager.Register<Scene>(ScenePrefabDirectory);
  }

  IEnumerator Start() {
    UnityEngine.Debug.Log("タイトル画面");
    DownloadCache.clear();
    MonsterAtlasManager.clean();

    // Each wait blocks until its coroutine ends, so cleanup, setup and fade-in finish in this
    // order before any sound or check starts.
    yield return wait(clean());
    yield return wait(setup());
    yield return wait(fadeIn());

    Managers.soundManager.prepareResource(SoundResourcesList.Type.タイトル用ジングル);
    Managers.soundManager.requestPlay(SoundResourcesList.Type.タイトル用ジングル);

    // The four checks are awaited in sequence, so each request starts only after the one before it
    // has completed.
    yield return wait(DownloadSettings.create().start());
    yield return wait(request<app.scene.title.request.AgreementCheck>().start());
    yield return wait(request<app.scene.title.request.MaintenanceCheck>().start());
    yield return wait(request<app.scene.title.request.ApplicationVersionCheck>().start());

    _banner.requestShow();

    //起動時チェックが終わったので修復ボタンを表示
    if (DataInterface.データ修復ボタン表示) _dataRestoreButton.gameObject.SetActive(true);

    // The start button stays hidden from setup until here, so it cannot be tapped while the checks
    // are still running.
    _startButton.gameObject.SetActive(true);
  }

  IEnumerator setup() {
    AppInit.Load();

    プレイヤーID及びアプリバージョン設定();
    STARTボタン設定();
    データ修復ボタン設定();
    バックキー処理設定();

    yield return null;
  }

  void プレイヤーID及びアプリバージョン設定() {
    _id.gameObject.SetActive(false);
    if(!string.IsNullOrEmpty(DataInterface.account.displayForUser)){
      _id.gameObject.SetActive(true);
      _id.text = "ID:" + DataInterface.account.displayForUser;
    }

    _version.gameObject.SetActive(true);
    _version.text = "Version " + global::Define.version;
  }
  void STARTボタン設定() { 
    // A click counts only while exactly one touch is down, so a tap made with two fingers is
    // dropped.
    _startButton.OnClickAsObservable().Where(_ => Input.touchCount == 1).Subscribe(value => {
      if (!_started) {
        _started = true;
        _startButton.interactable = false;
        // Hiding the restore button keeps a cache clear from starting once the scene change has
        // begun.
        _dataRestoreButton.gameObject.SetActive(false);
                
        Managers.soundManager.requestPlay(SoundResourcesList.Type.決定);

        //Scene Change
        Managers.sceneManager.requestSceneChange<app.scene.sync.Scene>(Color.black, 0.5f);
      }
    }).AddTo(gameObject);

    _startButton.gameObject.SetActive(false);
  }
  void データ修復ボタン設定() { 
    _dataRestoreButton.OnClickAsObservable().Where(_ => Input.touchCount == 1).Subscribe(value => {
      Managers.soundManager.requestPlay(SoundResourcesList.Type.決定);
      // The start button is disabled right after the clear starts, and this callback turns it back
      // on when the clear is done.
      ClearDownloadCache.create(()=>{
        _startButton.interactable = true;
      }).start();
      _startButton.interactable = false;
      Framework.backKeyLocks.get(this);
    }).AddTo(this);
  }
  void バックキー処理設定() { 
    Framework.backKeyEvent.AsObservable().Subscribe(_ => {
      // Once start has been tapped, the back key does nothing on this screen.
      if (_started) return;
            
      // An open dialog receives the back key first; the exit confirmation opens only when no
      // dialog is showing.
      if (Managers.overlayManager.dialogManager.isDialogExist()) {
        UnityEngine.Debug.Log("バックキー処理: ダイアログマネージャーに伝達");
        Managers.overlayManager.dialogManager.onBackKey();
                
      } else {//Dialogが存在しなければ終了ダイアログを開く。
        Managers.soundManager.requestPlay(SoundResourcesList.Type.キャンセル);
        アプリ終了確認ダイアログ.create().setup();
      }
    }).AddTo(gameObject);
  }

  void OnDestroy() {
    // The flow and dialog managers outlive this scene, so their state is cleared here when the
    // title scene is destroyed.
    Managers.flowManager.clean();
    Managers.overlayManager.dialogManager.clean(); 
  }
}
}
