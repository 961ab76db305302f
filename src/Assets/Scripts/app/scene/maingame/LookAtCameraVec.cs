/*
 * Every frame, even in edit mode, turns this object to share the main camera's forward direction
 * rather than point at the camera.
 */
namespace app.scene.maingame {
	using UnityEngine;

	// CanvasItemをカメラの方向へ向ける
	[ExecuteInEditMode]
	public class LookAtCameraVec : Scene.Object {
		void Update() {
			var camera_forward = Scene.Object.scene.sceneSetting.mainCamera.gameObject.transform.forward;
			this.transform.LookAt(this.transform.position + camera_forward);
		}
	}
}
