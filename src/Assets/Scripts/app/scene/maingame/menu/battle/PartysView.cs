/*
 * Scene view backed by a prefab. create passes prefabPath and the parent to
 * BehaviourEx.loadPrefabFromResources and returns the PartysView it yields. setup returns the same
 * instance so it can be chained after create.
 */
namespace app.scene.maingame.menu.battle
{
    using UnityEngine;
    using UnityEngine.UI;

    using briteren.framework.util;
    using app.data;
    using System.Collections.Generic;

    public class PartysView : Scene.Object
    {


        #region prefab create

        public static string prefabPath
        {
            get
            {
                return "Prefabs/Scene/MainGame/Menu/Battle/PartysView";
            }
        }

        public static PartysView create(GameObject parent)
        {
            return BehaviourEx.loadPrefabFromResources<PartysView>(prefabPath, parent);
        }

        #endregion



        public PartysView setup()
        {
            return this;
        }

    }
}
