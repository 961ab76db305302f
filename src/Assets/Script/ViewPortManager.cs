/*
 * Keeps a camera's visible area at the base 640 by 1136 aspect by shrinking its normalized
 * viewport rect and centering it. Start caches the camera and screen size, switches an assigned
 * view canvas to world space on this camera with its CanvasScaler off and the base size, then
 * calls Resize. Update calls Resize again only when the screen size changes. ExecuteInEditMode
 * makes this also run in the editor.
 */
using UnityEngine;
using UnityEngine.UI;

using briteren.framework;

using app.native;

[ExecuteInEditMode]
public class ViewPortManager : MonoBehaviour {
    // 640 : 1136 がデフォルト
    static public float BASE_WIDTH = 640f;
    static public float BASE_HEIGHT = 1136f;

    // statusBar擬態用
    static private float m_StatusBarHeight;

    [SerializeField]
    private RectTransform m_ViewRect;

    // Reference
    static float BASE_ASPECT;

    private float width;
    private float height;

    private Camera m_Camera;

    public float baseWidth {
        get {
            return m_BaseWidth;
        }
        set {
            m_BaseWidth = value;
        }
    }

    private float m_BaseWidth = BASE_WIDTH;

    public float baseHeight {
        get {
            return m_BaseHeight;
        }
        set {
            m_BaseHeight = value;
        }
    }

    private float m_BaseHeight = BASE_HEIGHT;

    [SerializeField]
    private bool m_AutoRect = true;

    static public float statusBarHeight {
        get {
            return m_StatusBarHeight;
        }
        set {
            m_StatusBarHeight = value;
        }
    }

    public bool autoRect {
        get {
            return m_AutoRect;
        }
        set {
            m_AutoRect = value;
        }
    }

    public RectTransform viewRect {
        get {
            return m_ViewRect;
        }
        set {
            m_ViewRect = value;
        }
    }

    static public float GetStatusBarHeight() {
        return Utility.instance.GetStatusBarHeight();
    }

    // オリジナルの値をdp指定, 端末の画面比指定は行わないので、端末画面比で少し違った値になる
    static public float GetStatusBarHeightOrg() {
        return Utility.instance.GetStatusBarHeightOrg();
    }

    // Use this for initialization
    void Start() {
        m_Camera = GetComponent<Camera>();

        // BASE_ASPECT is static and set from the static base sizes: 640 / 1136 is about 0.5634.
        BASE_ASPECT = BASE_WIDTH / BASE_HEIGHT;
        width = Screen.width;
        height = Screen.height;

        // m_ViewRectを指定しないと、ViewPortの変更ができない
        if(viewRect != null) {
            // Expects a Canvas on the view rect's object and a Camera on this object.
            Canvas canvas = m_ViewRect.gameObject.GetComponent<Canvas>();
            canvas.renderMode = RenderMode.WorldSpace;
            canvas.worldCamera = m_Camera;

            // ViewPort変更不能になる場合の処理
            CanvasScaler cs = m_ViewRect.gameObject.GetComponent<CanvasScaler>();
            if(cs != null) {
                cs.enabled = false;
            }

            // BASEを全画面にすると、レターボックス状態の端末で画面が切り替わらないので、baseWidth,baseHeightを一応指定しておく
            viewRect.sizeDelta = new Vector2(BASE_WIDTH, BASE_HEIGHT);
        }

        Resize();
    }

    // Update is called once per frame
    void Update() {
        // Resizing is skipped on frames where the screen size is unchanged.
        if(width != Screen.width || height != Screen.height) {
            width = Screen.width;
            height = Screen.height;

            Resize();
        }
    }

    void Resize() {
        // 自動でviewportを調整
        if(autoRect == true) {
            var aspect = width / height;
            // A taller screen gets bars at top and bottom: 1080 by 1920 has aspect 0.5625, so h is
            // about 0.998 and y about 0.001.
            if(BASE_ASPECT > aspect) {
                var h = aspect / BASE_ASPECT;

                var x = 0f;
                var y = (1 - h) * 0.5f;
                var w = 1f;
                m_Camera.rect = new Rect(x, y, w, h);
            }else {
                // A wider screen gets bars at the sides: 1536 by 2048 has aspect 0.75, so w is
                // about 0.751 and x about 0.124; an equal aspect gives the full rect.
                var w = BASE_ASPECT / aspect;

                var x = (1 - w) * 0.5f;
                var y = 0f;
                var h = 1f;
                m_Camera.rect = new Rect(x, y, w, h);
            }
        }
    }
}
