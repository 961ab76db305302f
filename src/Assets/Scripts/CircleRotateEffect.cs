/*
 * Spins the area RectTransform by 0.5 degrees per frame around Z, after Awake sizes it to a square
 * half the screen height, e.g. 540 for a height of 1080.
 */
using UnityEngine;

public class CircleRotateEffect : MonoBehaviour {

    [SerializeField]
        private RectTransform area;

    private float m_Angle;

    void Awake()
    {
        float SIZE = ScreenSize.screenSize.y * 0.5f;

        area.sizeDelta = new Vector2(SIZE, SIZE);
    }

    // Update is called once per frame
    void Update()
    {
        m_Angle += 0.5f;
        Quaternion q =	Quaternion.identity;
        q.eulerAngles = new Vector3(0, 0, m_Angle % 360);

        area.localRotation = q;
    }
}
