/*
 * One row of battle history. setup fills the result text from the model's _result flag. It then
 * shows the reward and replay buttons and routes their clicks to handlers that only write to the
 * log.
 */
namespace app.scene.maingame.menu.battle.ready
{

    using UnityEngine;
    using UnityEngine.UI;

    using briteren.framework;
    using briteren.framework.util;

    using UniRx;
    using UniRx.Triggers;

    using SmoothMoves;

    class BattleLogView: Scene.Object
    {


        #region variable

        [SerializeField]
        private Text _result;

        [SerializeField]
        private Text _detail;

        [SerializeField]
        private Button _receiveButton;

        [SerializeField]
        private Button _replayButton;

        #endregion

        #region prefab create

        public static string prefabPath
        {
            get
            {
                return "Prefabs/Scene/MainGame/Menu/Battle/Ready/BattleLogView";
            }
        }

        public static BattleLogView create(GameObject parent)
        {
            return BehaviourEx.loadPrefabFromResources<BattleLogView>(prefabPath, parent);
        }

        #endregion

        public BattleLogView setup(BattleLog model)
        {
            //   リザルト
            if(model._result)
            {
                // true selects the Win message key. false, which includes a default-constructed
                // BattleLog, selects the Loose key.
                this._result.text = Messages.GetMessage("Menu/Battle/BattleLogView/Result/Win");
            } else
            {
                this._result.text = Messages.GetMessage("Menu/Battle/BattleLogView/Result/Loose");
            }


            // 詳細
            this._detail.text = "vs ○さん (30分前)";

            // Click subscriptions are tied to this GameObject and end with it. Calling setup again
            // adds a second subscription, so one click would run the handler twice.
            _receiveButton.OnClickAsObservable().Subscribe(_ =>
            {
                OnSelectReceiveButton();
            }).AddTo(gameObject);
            _receiveButton.gameObject.SetActive(true);

            _replayButton.gameObject.SetActive(true);
            _replayButton.OnClickAsObservable().Subscribe(_ =>
            {
                OnSelectReplayButton();
            }).AddTo(gameObject);

            return this;
        }

        private void OnSelectReceiveButton()
        {
            Debug.Log("報酬受け取りボタン選択時処理");
        }

        private void OnSelectReplayButton()
        {
            Debug.Log("リプレイボタン選択時処理");
        }
    }
}
