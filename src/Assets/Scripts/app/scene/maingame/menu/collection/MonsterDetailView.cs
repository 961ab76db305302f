/*
 * Fills the detail dialog body for one monster: a monster view enlarged to 1.2 with taps disabled
 * and its count badge moved, the name, an attribute drop sprite, and one star image per point of
 * the monster's star value.
 */
using app.scene.maingame.common;
using briteren.framework.util;
using UnityEngine;
using UnityEngine.UI;

namespace app.scene.maingame.menu.collection
{
	public class MonsterDetailView : Scene.Object
	{
		[SerializeField]
		private GameObject _monsterViewAnchor;

		[SerializeField]
		private Text _nameText;

		[SerializeField]
		private Text _mainAttribute;

		[SerializeField]
		private Image _mainAttributeImage;

		[SerializeField]
		private Text _rarityText;

		[SerializeField]
		private GameObject _starsArea;

		public static string prefabPath => "Prefabs/Scene/MainGame/Menu/Collection/MonsterDetailView";

		public static MonsterDetailView create(GameObject parent)
		{
			return BehaviourEx.loadPrefabFromResources<MonsterDetailView>(prefabPath, parent);
		}

		public MonsterDetailView setup(app.data.Monster monster, int count)
		{
			// detailOnTap is false so tapping inside the dialog does not open another dialog.
			MonsterView monsterView = MonsterView.create(_monsterViewAnchor).setup(monster, count, detailOnTap: false);
			monsterView.transform.localScale = new Vector3(1.2f, 1.2f, 1.2f);
			monsterView.transform.localPosition = new Vector3(0f, 0f, 0f);
			// MonsterView adds a count badge only for counts of 2 or more, so it may be absent.
			CountView countView = monsterView.transform.GetComponentInChildren<CountView>();
			if (countView != null)
			{
				countView.transform.localPosition = new Vector3(45.5f, -18.7f, 0f);
			}
			_nameText.text = monster.名前;
			_mainAttribute.text = "属性: ";
			_mainAttributeImage.sprite = 属性スプライト(monster.属性);
			_rarityText.text = "レア: ";
			// A star value of 0 or less adds no stars.
			for (int i = 0; i < monster.星; i++)
			{
				BehaviourEx.loadPrefabFromResources<Image>("Prefabs/Scene/MainGame/Menu/Collection/Star", _starsArea);
			}
			return this;
		}

		/// <summary>
		/// Maps attributes 0 to 4 onto the red, blue, green, yellow and purple drop sprites; any
		/// other value throws ArgumentOutOfRangeException, which aborts setup.
		/// </summary>
		public Sprite 属性スプライト(int attribute)
		{
			switch (attribute)
			{
			case 0:
				return uGUIHelper.GetSprite("Atlas_menu", "drop_red_s_");
			case 1:
				return uGUIHelper.GetSprite("Atlas_menu", "drop_blue_s_");
			case 2:
				return uGUIHelper.GetSprite("Atlas_menu", "drop_green_s_");
			case 3:
				return uGUIHelper.GetSprite("Atlas_menu", "drop_yellow_s_");
			case 4:
				return uGUIHelper.GetSprite("Atlas_menu", "drop_purple_s_");
			default:
				throw new System.ArgumentOutOfRangeException(nameof(attribute));
			}
		}
	}
}
