/*
 * Dungeon row that only adds its own prefab path and create; the award property casts the stored
 * award to Dungeon and yields null for any other type.
 */
using UnityEngine;
using briteren.framework.util;
using briteren.framework.ui;
using briteren.framework.request;
using app.flow.drop;
using app.data;

namespace app.scene.maingame.menu.drop.dungeon
{
	public class ListViewItem : app.scene.maingame.menu.drop.ListViewItem
	{
		static private string prefabPath = "Prefabs/Scene/MainGame/Menu/Drop/Dungeon/ListViewItem";

		private app.data.drop.award.Dungeon award {
			get { return	_award as app.data.drop.award.Dungeon; }
		}

		// ========================================================================================

		public static ListViewItem create( GameObject parent )
		{
			return	parent.loadPrefabFromResources<ListViewItem>( prefabPath );
		}
	}
}
