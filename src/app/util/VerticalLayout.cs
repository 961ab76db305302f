/*
 * Stacks content anchors from top to bottom and sizes itself to fit them. setupContent adds an
 * anchor, optionally destroying the earlier ones, and lets the caller fill it. updateLayout must
 * be called afterward: it measures each anchor's tallest active child, sets this object's height
 * from the padding, heights and spacing, and places each anchor from the top down.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

namespace app.util{

	//コンテンツを上から順に縦に並べ、自身の高さを中身に合わせる
	public class VerticalLayout : Behaviour {

		[SerializeField]
		float _padding = 0f;

		[SerializeField]
		float _spacing = 0f;

		List<GameObject> _anchors = new List<GameObject>();

		//コンテンツ用のアンカーを末尾に作り、createActionでその下にコンテンツを作らせる
		//remainBeforeContent が false なら、それまでのコンテンツは破棄する
		public void setupContent( Action<GameObject> createAction , bool remainBeforeContent ){
			if (!remainBeforeContent) {
				foreach (var before in _anchors) {
					Destroy (before);
				}
				// Clearing the list at once keeps the anchors being destroyed out of later
				// layouts, since Destroy takes effect only later.
				_anchors.Clear ();
			}

			var anchor = gameObject.createAnchor ("Content");
			anchor.SetActive (true);
			_anchors.Add (anchor);
			createAction (anchor);
		}

		//アンカーの高さをコンテンツに合わせて上から並べ直す
		public void updateLayout(){
			// Drops anchors destroyed elsewhere; Unity's null check treats a destroyed object as
			// null.
			_anchors.RemoveAll (anchor => anchor == null);

			var heights = new List<float> ();
			var total = _padding * 2;
			foreach (var anchor in _anchors) {
				var height = contentHeight (anchor);
				heights.Add (height);
				total += height;
			}
			// For example, padding 10, spacing 5 and heights 40 and 60 give 20 + 100 + 5 = 125.
			if (_anchors.Count > 1) {
				total += _spacing * (_anchors.Count - 1);
			}

			var rectTransform = GetComponent<RectTransform> ();
			var sizeDelta = rectTransform.sizeDelta;
			sizeDelta.y = total;
			rectTransform.sizeDelta = sizeDelta;

			// Positions are set in local coordinates around the centre. In the example, top is
			// 52.5, so the first anchor is centred at 32.5; top then moves to 7.5, so the second
			// is centred at -22.5.
			var top = total / 2 - _padding;
			for (var i = 0; i < _anchors.Count; ++i) {
				var anchorTransform = _anchors [i].GetComponent<RectTransform> ();
				var anchorSize = anchorTransform.sizeDelta;
				anchorSize.y = heights [i];
				anchorTransform.sizeDelta = anchorSize;
				anchorTransform.localPosition = new Vector3 (0f, top - heights [i] / 2, 0f);
				top -= heights [i] + _spacing;
			}
		}

		//アンカーの下のコンテンツの高さ
		static float contentHeight( GameObject anchor ){
			var height = 0f;
			foreach (Transform child in anchor.transform) {
				var childTransform = child as RectTransform;
				// Only active RectTransform children count, and the tallest wins instead of a sum;
				// an anchor with none of them gets height 0.
				if (childTransform != null && child.gameObject.activeSelf) {
					height = Mathf.Max (height, childTransform.rect.height);
				}
			}
			return height;
		}
	}
}
