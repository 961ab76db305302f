/*
 * Each LateUpdate scales the text uniformly so that its preferred width fits this object's rect
 * width; the scale never goes above 1.
 */
using UnityEngine;
using UnityEngine.UI;

namespace app.ui.parts.anchor
{
	// テキストが領域(自身の矩形)の幅に収まるよう縮小する
	public class AutoAjsutTextScale : MonoBehaviour
	{
		[SerializeField]
		private Text _text;

		void LateUpdate()
		{
			var width = GetComponent<RectTransform>().rect.width;
			var scale = 1f;
			if (width > 0 && _text.preferredWidth > width)
			{
				// For example, a width of 200 with a preferred width of 250 gives a scale of 0.8.
				scale = width / _text.preferredWidth;
			}
			_text.transform.localScale = new Vector3(scale, scale, 1f);
		}
	}
}
