/*
 * Draws a two-digit drop count with an "x" sprite. It switches to red sprites and clamps at the
 * drop maximum. Setting dropCount also starts a coroutine that, while the count stays at the
 * maximum, cross-fades a "Max" image against the digits, using the shared DropsView wipeParam.
 */
using System.Collections;
using briteren.framework.util;
using UnityEngine;
using UnityEngine.UI;

namespace app.scene.maingame.header
{
	public class DropCountDrawer : Scene.Object
	{
		[SerializeField]
		private Image[] m_DropCountImage = new Image[3];

		[SerializeField]
		private DropsView m_DropsView;

		[SerializeField]
		private Image m_Max;

		private bool m_EffectEnable;

		private int		m_DropCount;

		public int dropCount
		{
			get { return m_DropCount; }
			set
			{
				m_DropCount = value;
				SetCount( m_DropCountImage, value );

				// The flag allows only one MaxEffect at a time. The coroutine clears the flag
				// itself when the count drops below the maximum.
				if (!m_EffectEnable)
				{
					m_EffectEnable = true;
					StartCoroutine( MaxEffect() );
				}
			}
		}

		public void SetCount(Image[] image, int value)
		{
			string sufix = string.Empty;
			if (value >= app.data.Drops.DROP_MAX)
			{
				value = app.data.Drops.DROP_MAX;
				sufix = "_red";
			}

			// Only the last two digits are drawn: 47 gives 4 and 7, and 7 gives 0 and 7.
			image[0].sprite = uGUIHelper.GetSprite("Atlas_menu", "num_status_" + value / 10 % 10 + sufix + "_");
			image[1].sprite = uGUIHelper.GetSprite("Atlas_menu", "num_status_" + value % 10 + sufix + "_");
			image[2].sprite = uGUIHelper.GetSprite("Atlas_menu", "num_status_x" + sufix + "_");
		}

		private IEnumerator MaxEffect()
		{
			var col0 = new Color(1f, 1f, 1f, 1f);
			var col1 = new Color(1f, 1f, 1f, 0f);

			m_Max.gameObject.SetActive(true);
			// The check runs every frame. As wipeParam rises, Max fades in and the digits fade
			// out, and the reverse happens as it falls.
			while (dropCount >= app.data.Drops.DROP_MAX)
			{
				m_Max.color = Color.Lerp(col1, col0, m_DropsView.wipeParam);
				for(var cnt = 0; cnt < m_DropCountImage.Length; ++cnt)
				{
					m_DropCountImage[cnt].color = Color.Lerp(col0, col1, m_DropsView.wipeParam);
				}

				yield return null;
			}

			m_Max.gameObject.SetActive(false);
			for (var cnt = 0; cnt < m_DropCountImage.Length; ++cnt)
			{
				m_DropCountImage[cnt].color = col0;
			}
			yield return null;

			m_EffectEnable = false;
		}
	}
}
