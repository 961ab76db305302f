/*
 * Scene object type that adds no fields or behaviour to its base.
 */
namespace app.scene.maingame.menu.battle
{
    using UnityEngine;
    using UnityEngine.UI;

    using briteren.framework.util;

    public class PartyView : Scene.Object
    {
      
    }
}
