/*
 * Gauge prefab that shows current over max. setup subscribes to the reactive value and redraws the
 * fill and the text on each change; AddTo ties the subscription to this GameObject.
 */
using briteren.framework.util;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

namespace app.ui.parts
{
	// 進捗ゲージ (現在値/最大値)
	public class ProgressGauge : app.util.Behaviour
	{
		public static string prefabPath = "Prefabs/Ui/Parts/ProgressGauge";
		public static ProgressGauge create(GameObject parent)
		{
			return BehaviourEx.loadPrefabFromResources<ProgressGauge>(prefabPath, parent);
		}

		[SerializeField]
		private Image _gauge;

		[SerializeField]
		private Text _text;

		public ProgressGauge setup(ReactiveProperty<int> currentValue, int maxValue)
		{
			currentValue.Subscribe(value =>
			{
				// A maxValue of 0 or less gives an empty bar instead of a division by zero; value
				// 3 with max 12 fills 0.25 and shows 3/12.
				_gauge.fillAmount = (maxValue > 0) ? (float)value / maxValue : 0f;
				_text.text = value + "/" + maxValue;
			}).AddTo(gameObject);
			return this;
		}
	}
}
