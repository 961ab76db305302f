/*
 * Title is a prefab-backed component exposing its serialized Text, which Frame.setupTitle fills
 * and measures.
 */
using app.util;
using briteren.framework.util;
using UnityEngine;
using UnityEngine.UI;

namespace app.ui.dialog.parts
{
	public class Title : app.util.Behaviour
	{
		public static string prefabPath = "Prefabs/Ui/Parts/Dialog/Title";
		public static Title create(GameObject parent)
		{
			return BehaviourEx.loadPrefabFromResources<Title>(prefabPath, parent);
		}

		[SerializeField]
		private Text _text;
		public Text text
		{
			get { return _text; }
		}
	}
}
