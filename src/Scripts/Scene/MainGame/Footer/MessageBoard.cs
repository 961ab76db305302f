/*
 * Shows a ticker message that scrolls from the right marker to the left marker, then reloads the
 * latest message and starts again. Start runs as a coroutine: onReset places the text just right
 * of _r, it waits one second, and it moves left every frame until the text's right end passes _l.
 */
using System.Collections;
using briteren.framework.core;
using briteren.framework.tween.core;
using briteren.framework.util;
using UnityEngine;
using UnityEngine.UI;
using app.data;

namespace app.scene.maingame.footer
{
	public class MessageBoard : Scene.Object
	{
		public static int Margin = 10;

		public static float ScrollSpeed = 40;

		[SerializeField]
		private Text _message;

		[SerializeField]
		private GameObject _l;

		[SerializeField]
		private GameObject _r;

		public IEnumerator Start()
		{
			while (true)
			{
				// The message is re-read on each cycle, so a changed message appears on the next
				// pass.
				_message.text = DataInterface.infomationAndScrollMessage.Value.message;
				this.onReset();

                yield return wait(1.0f);

                //スクロールさせる
                var rt = _message.GetComponent<RectTransform>();
				while (true)
				{
					rt.SetLocalPosX(
						rt.localPosition.x - ScrollSpeed * Time.deltaTime
					);

					var px = rt.localPosition;

					// Treats localPosition.x as the text's left edge. Example: with _r at 300, _l
					// at -300 and a width of 400, the text travels 1020 units, about 25.5 s at
					// speed 40.
					if ((px.x + _message.preferredWidth) < (_l.transform.localPosition.x - Margin)) break;

					yield return null;
				}
			}
		}

		public void onReset()
		{
			_message.text = DataInterface.infomationAndScrollMessage.Value.message;
			var rt = _message.GetComponent<RectTransform>();
			rt.SetLocalPosX(_r.transform.localPosition.x + Margin);
		}
	}
}
