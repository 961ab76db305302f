/*
 * Text prefab that fills its parent region. create stretches the anchors to the full 0..1 range
 * with zero size and offset so the rect matches the region; setText only swaps the string and does
 * no resizing.
 */
using briteren.framework.util;
using UnityEngine;
using UnityEngine.UI;

namespace app.ui.parts.textView
{
	// 領域いっぱいに広がるテキスト
	public class RegionalTextView : app.util.Behaviour
	{
		public static string prefabPath = "Prefabs/Ui/Parts/TextView/RegionalTextView";
		public static RegionalTextView create(GameObject region)
		{
			var textView = BehaviourEx.loadPrefabFromResources<RegionalTextView>(prefabPath, region);
			var rectTransform = textView.GetComponent<RectTransform>();
			rectTransform.anchorMin = Vector2.zero;
			rectTransform.anchorMax = Vector2.one;
			// With stretched anchors, a zero sizeDelta makes the rect exactly the parent's size.
			rectTransform.sizeDelta = Vector2.zero;
			rectTransform.anchoredPosition = Vector2.zero;
			return textView;
		}

		[SerializeField]
		private Text _text;

		public RegionalTextView setText(string text)
		{
			Debug.Assert(_text != null);
			_text.text = text;
			return this;
		}
	}
}
