/*
 * Measures this RectTransform once and publishes its width and height through the static
 * screenSize.
 */
using UnityEngine;

public class ScreenSize : MonoBehaviour
{
	static private Vector3 m_ScreenSize = Vector3.zero;
	static public Vector3 screenSize
	{
		get
		{
			return m_ScreenSize;
		}
	}

    private RectTransform rect;

    private void Awake()
    {
        rect = gameObject.GetComponent<RectTransform>();

        // Called directly so screenSize is set before the first frame.
        Update();
    }


	private void Update()
	{
		Vector3[] out_corners = new Vector3[4];
		rect.GetLocalCorners(out_corners);

		// For corners at x = -540 and 540 this gives 1080.
		m_ScreenSize.x = Mathf.Abs(out_corners[0].x) + Mathf.Abs(out_corners[2].x) ;
		m_ScreenSize.y = Mathf.Abs(out_corners[0].y) + Mathf.Abs(out_corners[2].y);
		enabled = false;
	}

}
