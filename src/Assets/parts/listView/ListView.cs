/*
 * Scrollable list prefab. Callers place items under itemRoot, which is the ScrollRect content, and
 * then call setupScrollbarSize. That call sizes the content to its vertical layout, sets the
 * scrollbar handle ratio, shows or hides the scrollbar from the option setting, and scrolls to the
 * top.
 */
using app.data;
using briteren.framework.util;
using UnityEngine;
using UnityEngine.UI;

namespace app.ui.parts.listView
{
	public class ListView : app.util.Behaviour
	{
		public static string prefabPath = "Prefabs/Ui/Parts/ListView/ListView";
		public static ListView create(GameObject anchor)
		{
			return BehaviourEx.loadPrefabFromResources<ListView>(prefabPath, anchor);
		}

		[SerializeField]
		protected ScrollRect _scrollRect;

		[SerializeField]
		protected Scrollbar _scrollbar;

		// アイテムを並べる親
		public GameObject itemRoot
		{
			get
			{
				Debug.Assert(_scrollRect != null && _scrollRect.content != null);
				return _scrollRect.content.gameObject;
			}
		}

		// アイテムを並べ終えたら呼ぶ: 中身の大きさに合わせてスクロールバーの大きさを決める
		public void setupScrollbarSize()
		{
			var content = _scrollRect.content;
			var sizeDelta = content.sizeDelta;
			// This needs a VerticalLayoutGroup on the content; only the height changes, and the
			// width is kept.
			sizeDelta.y = content.GetComponent<VerticalLayoutGroup>().preferredHeight;
			content.sizeDelta = sizeDelta;

			var viewHeight = _scrollRect.GetComponent<RectTransform>().rect.height;
			// For example, a 400-high view over 1000 of content gives a handle of 0.4; content no
			// taller than the view gives 1.
			_scrollbar.size = (sizeDelta.y > viewHeight) ? viewHeight / sizeDelta.y : 1f;
			_scrollbar.gameObject.SetActive(DataInterface.optionSettings.Value.enableScrollbar);
			// 1 is the top end of Unity's vertical normalized position.
			_scrollRect.verticalNormalizedPosition = 1f;
		}
	}
}
