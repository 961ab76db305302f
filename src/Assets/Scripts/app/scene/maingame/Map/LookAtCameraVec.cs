/*
 * Every frame, including in edit mode, points this object along the main camera's forward
 * direction.
 */
using UnityEngine;

[ExecuteInEditMode]
public class LookAtCameraVec : MonoBehaviour {

	void Update () {
		
		var cameraVec =app.scene.maingame.Scene.instance.sceneSetting.mainCamera.gameObject.transform.forward;
		transform.LookAt( transform.position + cameraVec);
	}
}
