/*
 * Builds a vertical list of battle log rows. setup creates a ListViewEx under _listViewAnchor with
 * a margin of 12. In the content callback it creates one BattleLogView per entry under the item
 * root the list supplies, then activates the list.
 */
namespace app.scene.maingame.menu.battle.ready
{
    using ui.parts.listView;

    using UnityEngine;
    using UnityEngine.UI;

    using briteren.framework;
    using briteren.framework.util;

    using UniRx;
    using UniRx.Triggers;

    using SmoothMoves;
    using System;

    using app.scene.maingame.menu.battle.partyEdit;


    class BattleLogListView: Scene.Object
    {


        #region variable

        [SerializeField]
        private Text _title;


        #pragma warning disable 0649
        [SerializeField]
        private Text _totalBattleResult;

        [SerializeField]
        private GameObject _listViewAnchor;
        #pragma warning restore 0649

        #endregion

        #region prefab create

        public static string prefabPath
        {
            get
            {
                return "Prefabs/Scene/MainGame/Menu/Battle/Ready/BattleLogListView";
            }
        }

        public static BattleLogListView create(GameObject parent)
        {
            return BehaviourEx.loadPrefabFromResources<BattleLogListView>(prefabPath, parent);
        }

        #endregion


        public BattleLogListView setup(BattleLogList battleLogList)
        {
            // Each call creates a new ListViewEx, so calling setup twice adds a second list under
            // the anchor.
            ListViewEx listView = ListViewEx.create(_listViewAnchor);
            listView.setupDirectionAndMargin(ListViewEx.Direction.Vertical, 12);
            listView.setupContent(itemRoot =>
            {

            // An empty BattleLogList gives a list with no rows. Rows follow the list's enumeration
            // order.
            foreach (var battleLog in battleLogList)
            {
            BattleLogView.create(itemRoot).setup(battleLog);
            }
            }, false);
            listView.gameObject.SetActive(true);


            return this;
        }
    }
}
