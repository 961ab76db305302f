/*
 * Holds the monster box. setup creates three MonsterBoxPageView pages under _pageRoot, which gives
 * 75 MonsterView slots. Every page receives the same _scroll, _pageRoot and _ghostRoot, so all
 * slots share one scroll area and one ghost root.
 */
using UnityEngine;

using briteren.framework;
using app.ui.parts.monster;
using app.ui.parts.listView;

using UniRx;
using app.battle;
using UnityEngine.UI;
using app.data.party;
using app.scene.maingame;

using app.data.user;

namespace app.scene.maingame.menu.battle.partyEdit
{
	public class MonsterBoxView : Scene.Object 
	{
		[SerializeField]
		GameObject _scroll;

		[SerializeField]
		GameObject _pageRoot;

		[SerializeField]
		Button _prevPageButton;

		[SerializeField]
		Button _nextPageButton;

        [SerializeField]
        Button _attributeSortButton;

        [SerializeField]
        GameObject _swapPageSave;

        [SerializeField]
        GameObject _ghostRoot;

		public static string prefabPath {get {return "Prefabs/Scene/MainGame/Menu/Battle/PartyEdit/MonsterBoxView"; }}

		public static MonsterBoxView create(GameObject parent)
		{
			return MonsterBoxView.loadPrefabFromResources<MonsterBoxView>(prefabPath, parent);
		}

		public MonsterBoxView setup()
		{   
            for (int i = 0; i < 3; i++)
			{
                // _pageRoot is both the parent of the pages and the object passed in as the scroll
                // content.
                var pageView = MonsterBoxPageView.create(_pageRoot).setup(_scroll, _pageRoot, _ghostRoot);
			}
            return this;
		}
	}
}
