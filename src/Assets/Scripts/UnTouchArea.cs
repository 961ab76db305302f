/*
 * Sets upArea's height to ViewPortManager.statusBarHeight once at Start, leaving its width delta
 * at zero.
 */
using UnityEngine;

public class UnTouchArea : MonoBehaviour
{
    [SerializeField]
    public RectTransform upArea;

    void Start()
    {
        upArea.sizeDelta = new Vector2 (0, ViewPortManager.statusBarHeight);
    }
	void Update()
	{
	}
}
