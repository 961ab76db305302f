/*
 * Monster row that only adds its own prefab path and create; the award property casts the stored
 * award to Monster and yields null for any other type.
 */
using UnityEngine;
using briteren.framework.util;
using briteren.framework.ui;
using briteren.framework.request;
using app.flow.drop;
using app.data;

namespace app.scene.maingame.menu.drop.monster
{
	public class ListViewItem : app.scene.maingame.menu.drop.ListViewItem
	{
		static private string prefabPath = "Prefabs/Scene/MainGame/Menu/Drop/Monster/ListViewItem";

		private app.data.drop.award.Monster award {
			get { return	_award as app.data.drop.award.Monster; }
		}

		// ========================================================================================

		public static ListViewItem create( GameObject parent )
		{
			return	parent.loadPrefabFromResources<ListViewItem>( prefabPath );
		}
	}
}
