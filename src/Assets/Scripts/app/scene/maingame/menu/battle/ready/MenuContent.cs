/*
 * Builds the battle-ready screen and defines the data it shows. setup creates a combo log view, a
 * party view and a battle history list under their serialized anchors, then decides whether to
 * wire the sortie button. BattleLog holds one battle's result, opponent label, time and reward
 * flag. BattleLogList is a list of them with win and loss totals, and BattleInfoOfParty holds one
 * log list.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

using briteren.framework.util;

using UniRx;
using UniRx.Triggers;

using app.ui.parts.listView;

using SmoothMoves;

using app.ui.parts.progress;
using app.ui.parts.textView;
using app.ui.common;
using app.network.wsc.logic;

using app.data;

using app.ui.dialog;
using app.web.btl.logic.wsc;
using System.Collections.Generic;
using app.scene.maingame.common;


namespace app.scene.maingame.menu.battle.ready
{
    public class MenuContent : maingame.menu.MenuContent
    {

        #region variable

        [SerializeField]
        private GameObject _comboLogViewAnchor;

        private ComboLogView _comboLogView;

        //-- partysView
        [SerializeField]
        private GameObject _partysViewAnchor;
        private PartysView _partysView;


        // -- バトル履歴
        [SerializeField]
        private GameObject _battleLogListViewAnchor;

        private BattleLogListView _battleLogListView;

        [SerializeField]
        private Button _sortieButton;
        #endregion

        #region prefab create

        public static string prefabPath
        {
            get
            {
                return "Prefabs/Scene/MainGame/Menu/Battle/Ready/MenuContent";
            }
        }

        public static MenuContent create(GameObject parent)
        {
            return BehaviourEx.loadPrefabFromResources<MenuContent>(prefabPath, parent);
        }

        #endregion

        public MenuContent setup()
        {

            // コンボログ
            this._comboLogView = ComboLogView.create(_comboLogViewAnchor).setup();

            //  パーティ情報1個
            _partysView = PartysView.create(_partysViewAnchor).setup();

            // Seven default BattleLog objects are built here, so the history shows seven rows,
            // each with _result false.
            var list = new BattleLogList
            {
                new BattleLog(),
                 new BattleLog(),
                  new BattleLog(),
                   new BattleLog(),
                    new BattleLog(),
                           new BattleLog(),
                            new BattleLog()
            };

            //  バトル履歴
            _battleLogListView = BattleLogListView.create(_battleLogListViewAnchor).setup(list);

            // isExists is a local set to false, so the else branch always runs. The button is
            // shown, and its click reaches onSelectSortieButton, which only logs.
            var isExists = false;

            if (isExists)
            {
                this._sortieButton.gameObject.SetActive(false);

            } else
            {
                this._sortieButton.gameObject.SetActive(true);
                _sortieButton.OnClickAsObservable().Subscribe(_ =>
                {
                    onSelectSortieButton();
                }).AddTo(gameObject);
            }

            return this;
        }

        private void onSelectSortieButton()
        {
            Debug.Log("出撃ボタン選択時処理");
        }
    }

    /// <summary>
    /// パーティ別の戦績
    /// </summary>
    public class BattleInfoOfParty
    {
        public BattleLogList _logList;

    }

    public class BattleInfoOfPartyList : List<BattleInfoOfParty>
    {

    }

    /// <summary>
    /// バトルの情報
    /// </summary>
    public class BattleLog
    {
        /// <summary>
        /// BattleLogView treats true as a win and picks the Win message for it.
        /// </summary>
        public bool _result;

        /// <summary>
        /// 表示用の対戦相手
        /// </summary>
        public string _opponent;

        public DateTime _at;

        /// <summary>
        /// 報酬獲得フラグ
        /// </summary>
        public bool _reword;

    }

    public class BattleLogList: List<BattleLog>
    {
        /// <summary>
        /// These totals are plain fields: adding or removing entries does not change them, and
        /// BattleLogListView never reads them.
        /// </summary>
        public int _totalWin;
        public int _totalLoose;
    }


}
