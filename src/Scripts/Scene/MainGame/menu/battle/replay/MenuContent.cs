/*
 * Prefab-backed content for the replay menu. create passes prefabPath and the parent to
 * BehaviourEx.loadPrefabFromResources and returns the MenuContent it yields. setup returns the
 * same instance so the factory in Menu can chain it.
 */
namespace app.scene.maingame.menu.battle.replay
{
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

    using app.web.btl.logic.wsc;
    using app.ui.dialog;

    public class MenuContent : maingame.menu.MenuContent
    {
        #region prefab create

        public static string prefabPath
        {
            get
            {
                return "Prefabs/Scene/MainGame/Menu/Battle/Replay/MenuContent";
            }
        }

        public static MenuContent create(GameObject parent)
        {
            return BehaviourEx.loadPrefabFromResources<MenuContent>(prefabPath, parent);
        }
        #endregion

        public MenuContent setup()
        {
            return this;
        }
    }
}
