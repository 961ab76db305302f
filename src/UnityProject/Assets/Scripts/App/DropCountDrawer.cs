/*
 * Shows a drop count as two digit sprites plus a multiplier sprite, and cross-fades those digits
 * with the max marker while the count is at or above Drops.DROP_MAX. Setting dropCount redraws the
 * sprites and starts MaxEffect unless one is already running, with m_EffectEnable as the shared
 * guard.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;


public class DropCountDrawer : MonoBehaviour
{
	[SerializeField]
	app.scene.maingame.header.DropsView m_DropsView;

	[SerializeField]
	Image m_Max;

	/// <summary>
	/// True while a MaxEffect coroutine runs, so repeated dropCount sets do not start a second one;
	/// it is cleared one frame after the effect ends.
	/// </summary>
	bool m_EffectEnable;

	int m_DropCount;

	[SerializeField]
	Image[] m_DropCountImage = new Image[3];

	public int dropCount
	{
		get
		{
			return m_DropCount;
		}
		set
		{
			m_DropCount = value;
			SetCount(m_DropCountImage, value);
			if (!m_EffectEnable)
			{
				m_EffectEnable = true;
				StartCoroutine(MaxEffect());
			}
		}
	}

	public void SetCount(Image[] image, int value)
	{
		string suffix = string.Empty;
		if (value >= app.data.Drops.DROP_MAX)
		{
			value = app.data.Drops.DROP_MAX;
			suffix = "_red";
		}

		// Only the tens and ones digits are drawn: for a value of 7 below the max this gives
		// sprites 0, 7 and x, and 123 would give 2 and 3.
		image[0].sprite = uGUIHelper.GetSprite("Atlas_menu", "num_status_" + (value / 10 % 10) + suffix + "_");
		image[1].sprite = uGUIHelper.GetSprite("Atlas_menu", "num_status_" + (value % 10) + suffix + "_");
		image[2].sprite = uGUIHelper.GetSprite("Atlas_menu", "num_status_x" + suffix + "_");
	}

	IEnumerator MaxEffect()
	{
		Color col0 = new Color(1f, 1f, 1f, 1f);
		Color col1 = new Color(1f, 1f, 1f, 0f);

		m_Max.gameObject.SetActive(true);
		while (dropCount >= app.data.Drops.DROP_MAX)
		{
			m_Max.color = Color.Lerp(col1, col0, m_DropsView.wipeParam);
			for (int cnt = 0; cnt < m_DropCountImage.Length; cnt++)
			{
				m_DropCountImage[cnt].color = Color.Lerp(col0, col1, m_DropsView.wipeParam);
			}
			yield return null;
		}

		m_Max.gameObject.SetActive(false);
		for (int cnt = 0; cnt < m_DropCountImage.Length; cnt++)
		{
			m_DropCountImage[cnt].color = col0;
		}

		yield return null;
		m_EffectEnable = false;
	}
}
