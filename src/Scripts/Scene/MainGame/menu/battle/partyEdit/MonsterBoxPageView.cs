/*
 * One page of the monster box. setup creates MonsterView slots under _itemRoot and passes each one
 * the scroll rect, scroll content and ghost root it was given, with false as the last argument.
 */
using UnityEngine;

using briteren.framework;
using app.ui.parts.monster;
using app.ui.parts.listView;

namespace app.scene.maingame.menu.battle.partyEdit
{
	public class MonsterBoxPageView : Scene.Object 
	{
        [SerializeField]
        GameObject _itemRoot;

		public static string prefabPath {get {return "Prefabs/Scene/MainGame/Menu/Battle/PartyEdit/MonsterBoxPageView"; }}

		public static MonsterBoxPageView create(GameObject parent)
		{
			return MonsterBoxPageView.loadPrefabFromResources<MonsterBoxPageView>(prefabPath, parent);
		}

		public MonsterBoxPageView setup(GameObject scrollRect, GameObject scrollContent, GameObject ghostRoot)
		{
			// There are 25 slots per page, and MonsterBoxView makes three pages, so the box has 75
			// slots in all.
			for (int i = 0; i < 25; i++)
			{
				var monsterViewContent = MonsterView.create(_itemRoot).setup(scrollRect, scrollContent, ghostRoot, false);
			}

			return this;
		}
	}
}
