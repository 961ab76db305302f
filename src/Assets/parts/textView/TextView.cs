/*
 * Text prefab whose height follows its content. setText stores the string and then sets the
 * RectTransform height to the Text's preferred height while keeping the width, so callers set the
 * width and the text decides the height.
 */
using briteren.framework.util;
using UnityEngine;
using UnityEngine.UI;

namespace app.ui.parts.textView
{
	public class TextView : app.util.Behaviour
	{
		public static string prefabPath = "Prefabs/Ui/Parts/TextView/TextView";
		public static TextView create(GameObject parent)
		{
			return BehaviourEx.loadPrefabFromResources<TextView>(prefabPath, parent);
		}

		[SerializeField]
		private Text _text;
		public string text
		{
			get
			{
				Debug.Assert(_text != null);
				return _text.text;
			}
		}

		public TextView setText(string text)
		{
			Debug.Assert(_text != null);
			_text.text = text;
			adjustHeight();
			return this;
		}

		// 文章の高さに合わせる
		private void adjustHeight()
		{
			var rectTransform = GetComponent<RectTransform>();
			var sizeDelta = rectTransform.sizeDelta;
			// Only the y component is replaced, so the width set by the caller is kept.
			sizeDelta.y = _text.preferredHeight;
			rectTransform.sizeDelta = sizeDelta;
		}
	}
}
