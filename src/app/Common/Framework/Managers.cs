/*
 * Holds static references to the framework's managers so any code can reach them through the
 * Managers class. setupManagers fills them by searching this object and its children, so a
 * subclass has to call it before other code reads them.
 */
using briteren.app;
using briteren.framework.input;
using briteren.framework.scene;
using briteren.framework.sound;
using briteren.framework.overlay;
using briteren.framework.flow;
using briteren.framework.network;
using gameObject = GameObjectExtentions;

namespace briteren.framework
{
	public class Managers : util.CoroutineBehaviour
	{
		// 各マネージャー (全システムに参照できるようstaticに設定)
		static public InputManager inputManager { get; private set; }
		static public SceneManager sceneManager { get; private set; }
		static public SoundManager soundManager { get; private set; }
		static public OverlayManager overlayManager { get; private set; }
        static public FlowManager flowManager { get; private set; }
        static public HttpManager httpManager { get;  private set; }

		/// <summary>
		/// Each lookup takes the first matching component on this object or its children; when none
		/// is found, that property is set to null.
		/// </summary>
		protected void setupManagers()
		{
			// 各マネージャーの参照を取っておく
			// このメソッドが呼ばれる前にシーン上にFrameworkが配置されている必要がある。
			Managers.inputManager = GetComponentInChildren<InputManager>();
			Managers.sceneManager = GetComponentInChildren<SceneManager>();
			Managers.soundManager = GetComponentInChildren<SoundManager>();
            Managers.overlayManager = GetComponentInChildren<OverlayManager>();
            Managers.flowManager = GetComponentInChildren<FlowManager>();
            Managers.httpManager = GetComponentInChildren<HttpManager>();
		}
    }
}
