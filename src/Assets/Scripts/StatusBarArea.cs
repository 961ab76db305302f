/*
 * Lets any code set the height of the most recently awakened status bar rect through a static
 * reference; Resize does nothing before any Awake has run.
 */
using UnityEngine;
using UnityEngine.UI;


public class StatusBarArea : MonoBehaviour
{
	public static RectTransform m_RectTrans = null;

	private void Awake()
	{
		m_RectTrans = GetComponent<RectTransform>();
	}

	public static void Resize(float size)
    {
		if (m_RectTrans == null)
		{
			return;
		}
        Debug.Log("STATUSBAR_H:" + size);
        m_RectTrans.sizeDelta = new Vector2(0, size);
    }
}
