/*
 * One page of the collection book; for each given status it fills the content container with a
 * scaled-down monster view that has tap-to-detail enabled.
 */
using System.Collections.Generic;
using app.data;
using briteren.framework.resource;
using briteren.framework.util;
using UnityEngine;
using UnityEngine.UI;

namespace app.scene.maingame.menu.collection
{
	public class Page : Scene.Object
	{
		public GameObject _content;

		private static string prefabPath = "Prefabs/Scene/MainGame/Menu/Collection/Page";

		/// <summary>
		/// Also used by BookView to split the collection into pages.
		/// </summary>
		public static int MaxItemInPage = 25;

		public static Page create(GameObject parent)
		{
			return BehaviourEx.loadPrefabFromResources<Page>(prefabPath, parent);
		}

		public Page setup(int pageIndex, List<MonsterCollection.Status> monsterBookStatusList)
		{
			foreach (MonsterCollection.Status monsterBookStatus in monsterBookStatusList)
			{
				// Entries without a monster are skipped, so a page can show fewer than it was
				// given.
				if (monsterBookStatus.モンスター != null)
				{
					MonsterView monsterView = MonsterView.create(_content).setup(monsterBookStatus.モンスター, monsterBookStatus.個数, detailOnTap: true);
					monsterView.transform.localScale = new Vector3(0.85f, 0.85f, 0.85f);
				}
			}
			return this;
		}
	}
}
