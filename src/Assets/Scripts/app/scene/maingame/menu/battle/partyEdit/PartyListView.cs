/*
 * Prefab-backed view for party editing. create passes prefabPath and the parent to
 * BehaviourEx.loadPrefabFromResources and returns the PartyListView it yields. setup returns the
 * same instance so it can follow create in a chain.
 */
namespace app.scene.maingame.menu.battle.partyEdit
{
    using UnityEngine;
    using UnityEngine.UI;

    using UniRx;
    using UniRx.Triggers;

    using briteren.framework;
    using briteren.framework.util;

    using SmoothMoves;

    using ui;
    using ui.parts;
    using ui.parts.listView;
    using ui.parts.textView;
    using ui.parts.progress;
    using ui.parts.imageView;
    using ui.dialog;

    public class PartyListView : Scene.Object
    {

        #region prefab create

        public static string prefabPath
        {
            get
            {
                return "Prefabs/Scene/MainGame/Menu/Battle/PartyEdit/PartyListView";
            }
        }

        public static PartyListView create(GameObject parent)
        {
            return BehaviourEx.loadPrefabFromResources<app.scene.maingame.menu.battle.partyEdit.PartyListView>(prefabPath, parent);
        }

        #endregion


        public PartyListView setup(bool editable = true)
        {
            return this;
        }
    }
}
