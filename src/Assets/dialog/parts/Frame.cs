/*
 * Frame builds a dialog's body: create loads the prefab and runs a caller's initializer, whose
 * chained setup calls fix size and name and stack content blocks. Every block (title, button row,
 * custom content) goes through setupContent, which hands creation to the attached VerticalLayout
 * and then updates the layout.
 */
using System;
using System.Collections.Generic;
using app.ui.parts.button;
using app.util;
using briteren.framework.util;
using UnityEngine;

namespace app.ui.dialog.parts
{
	public class Frame : app.util.Behaviour
	{
		static private string prefabPath = "Prefabs/Ui/Parts/Dialog/Frame";
		/// <summary>
		/// The initializer runs while the frame is still in whatever active state the prefab loaded
		/// with, so all content is built before SetActive(true) below.
		/// </summary>
		public static Frame create(GameObject parent, Action<Frame> initializer)
		{
			var frame = BehaviourEx.loadPrefabFromResources<Frame>(prefabPath, parent);
			Debug.Assert(frame != null);
			initializer(frame);
			frame.gameObject.SetActive(true);
			return frame;
		}

		public void Awake()
		{
			// The frame starts collapsed to zero scale; nothing in Frame sets it back to a visible
			// scale.
			transform.localScale = Vector3.zero;
		}

		public Frame setupWidth(float width)
		{
			var rectTransform = GetComponent<RectTransform>();
			// Only the x component is replaced, so the height set by setupHeight or the prefab is
			// kept; setupHeight mirrors this for y.
			if (rectTransform.sizeDelta.x != width)
			{
				var sizeDelta = rectTransform.sizeDelta;
				sizeDelta.x = width;
				rectTransform.sizeDelta = sizeDelta;
			}
			return this;
		}

		public Frame setupHeight(float height)
		{
			var rectTransform = GetComponent<RectTransform>();
			if (rectTransform.sizeDelta.y != height)
			{
				var sizeDelta = rectTransform.sizeDelta;
				sizeDelta.y = height;
				rectTransform.sizeDelta = sizeDelta;
			}
			return this;
		}

		private List<GameObject> getChildren()
		{
			var list = new List<GameObject>();
			for (var i = 0; i < this.transform.childCount; ++i)
			{
				list.Add(this.transform.GetChild(i).gameObject);
			}
			return list;
		}

		public Frame setupNeme(string name)
		{
			gameObject.name = name;
			return this;
		}

		public Frame setupTitle(string text, int? fontSize = null)
		{
			// A null or empty text adds no title block at all.
			if (!String.IsNullOrEmpty(text))
			{
				this.setupContent<Title>(anchor =>
				{
					var title = Title.create(anchor);
					title.text.text = text;
					var sizeDelta = title.text.GetComponent<RectTransform>().sizeDelta;
					// Sizing traced for preferredHeight 40: the text gets height 40, its center
					// sits at y = 40 / 2 + 23 = 43, and the whole title block gets height 40 + 46
					// = 86.
					sizeDelta.y = title.text.preferredHeight;
					title.text.GetComponent<RectTransform>().sizeDelta = sizeDelta;
					var localPosition = title.text.transform.localPosition;
					localPosition.y = title.text.preferredHeight / 2+23;
					title.text.transform.localPosition = localPosition;
					sizeDelta = title.GetComponent<RectTransform>().sizeDelta;
					sizeDelta.y = title.text.preferredHeight + 46;
					title.GetComponent<RectTransform>().sizeDelta = sizeDelta;
					if (fontSize.HasValue)
					{
						title.text.fontSize = fontSize.Value;
					}
					return title;
				});
			}

			return this;
		}

		public Frame setupButtons(List<Action<Button>> initializers)
		{
			this.setupContent<Buttons>(anchor =>
			{
				var buttons = Buttons.create(anchor);
				buttons.setup(initializers);
				buttons.gameObject.SetActive(true);
				return buttons;
			});

			return this;
		}
		public Frame setupButtons(List<Button.SetupData> setupDataList)
		{
			this.setupContent<Buttons>(anchor =>
			{
				var buttons = Buttons.create(anchor);
				buttons.setup(setupDataList);
				buttons.gameObject.SetActive(true);
				return buttons;
			});

			return this;
		}

		/// <summary>
		/// createFunc receives the anchor object provided by VerticalLayout; the created component
		/// is forced active, and updateLayout runs after each block is added.
		/// </summary>
		public Frame setupContent<TContent>(Func<GameObject, TContent> createFunc) where TContent : UnityEngine.Component
		{
			GetComponent<app.util.VerticalLayout>().setupContent(anchor =>
			{
				var content = createFunc(anchor);
				content.gameObject.SetActive(true);
			}, true);
			// 更新
			GetComponent<app.util.VerticalLayout>().updateLayout();
			return this;
		}
	}
}
