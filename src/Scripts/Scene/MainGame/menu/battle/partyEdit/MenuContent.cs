/*
 * Content of the party edit screen. setup builds three parts under their prefab anchors: a combo
 * log view kept in _comboLogView, a party list set up with true, and a monster box view. Calling
 * setup again creates another set of all three.
 */
using UnityEngine;

using briteren.framework;
using app.data;
using app.ui.parts.monster;
using app.ui.parts.listView;

using UniRx;
using app.battle;
using app.data.party;
using app.scene.maingame.common;

namespace app.scene.maingame.menu.battle.partyEdit
{
	public class MenuContent : app.scene.maingame.menu.MenuContent
	{
		[SerializeField]
		GameObject _comboLogViewAnchor;
		ComboLogView _comboLogView;

		[SerializeField]
		GameObject _partyListViewAnchor;

		[SerializeField]
		GameObject _monsterBoxViewAnchor;

		public static string prefabPath {get {return "Prefabs/Scene/MainGame/Menu/Battle/PartyEdit/MenuContent"; }}

		public static MenuContent create(GameObject parent)
		{
			return MenuContent.loadPrefabFromResources<MenuContent>(prefabPath, parent);
		}

		public MenuContent setup()
		{
			_comboLogView = ComboLogView.create(_comboLogViewAnchor).setup();
			PartyListView.create(_partyListViewAnchor).setup(true);
			MonsterBoxView.create(_monsterBoxViewAnchor).setup();
			return this;
		}
	}
}
