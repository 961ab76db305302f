/*
 * List view whose scroll direction and item spacing are chosen at run time.
 * setupDirectionAndMargin must run first: it enables scrolling on one axis only and adds the
 * matching layout group to itemRoot. setupContent then relies on that group: it lets the caller
 * add items, can stretch them across the other axis, and sizes the content along the scroll axis.
 * Both methods return this for chaining.
 */
using System;
using briteren.framework.util;
using UnityEngine;
using UnityEngine.UI;

namespace app.ui.parts.listView
{
	// 並べる向きと間隔を指定できるリストビュー
	public class ListViewEx : ListView
	{
		public enum Direction
		{
			Vertical,
			Horizontal,
		}

		public static new string prefabPath = "Prefabs/Ui/Parts/ListView/ListViewEx";
		public static new ListViewEx create(GameObject anchor)
		{
			return BehaviourEx.loadPrefabFromResources<ListViewEx>(prefabPath, anchor);
		}

		private Direction _direction = Direction.Vertical;
		/// <summary>
		/// Stays null until setupDirectionAndMargin runs, and setupContent reads it.
		/// </summary>
		private HorizontalOrVerticalLayoutGroup _layout;

		public ListViewEx setupDirectionAndMargin(Direction direction, float margin)
		{
			_direction = direction;
			_scrollRect.vertical = (direction == Direction.Vertical);
			_scrollRect.horizontal = (direction == Direction.Horizontal);

			if (direction == Direction.Vertical)
				_layout = itemRoot.AddComponent<VerticalLayoutGroup>();
			else
				_layout = itemRoot.AddComponent<HorizontalLayoutGroup>();
			_layout.spacing = margin;
			return this;
		}

		// setupAction(itemRoot)でアイテムを並べたあと、中身の大きさを合わせる
		public ListViewEx setupContent(Action<GameObject> setupAction, bool needsAdjustItemSize)
		{
			setupAction(itemRoot);

			var content = _scrollRect.content;
			// The view size is read once, before the loop, and each item is given the same size.
			var viewSize = _scrollRect.GetComponent<RectTransform>().rect.size;
			if (needsAdjustItemSize)
			{
				// アイテムの幅(横並びなら高さ)をビューに合わせる
				for (var i = 0; i < content.childCount; ++i)
				{
					var item = content.GetChild(i).GetComponent<RectTransform>();
					var itemSize = item.sizeDelta;
					if (_direction == Direction.Vertical) itemSize.x = viewSize.x;
					else itemSize.y = viewSize.y;
					item.sizeDelta = itemSize;
				}
			}

			// The scroll-axis size becomes the layout's preferred size. The view then jumps to the
			// start: the top (1) for vertical lists and the left edge (0) for horizontal lists.
			var sizeDelta = content.sizeDelta;
			if (_direction == Direction.Vertical)
			{
				sizeDelta.y = _layout.preferredHeight;
				content.sizeDelta = sizeDelta;
				_scrollRect.verticalNormalizedPosition = 1f;
			}
			else
			{
				sizeDelta.x = _layout.preferredWidth;
				content.sizeDelta = sizeDelta;
				_scrollRect.horizontalNormalizedPosition = 0f;
			}
			return this;
		}
	}
}
