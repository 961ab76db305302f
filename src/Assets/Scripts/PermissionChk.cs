/*
 * Runs an Android permission check as a coroutine on its own GameObject. setup stores the
 * permission and dialog text and starts the check. The check asks the native side whether the
 * permission is granted and, if not, requests it and polls until the system window closes,
 * requesting again whenever the callback reports Retry. A granted permission ends with
 * permissionEnable; a refusal shows an OK dialog and, once that is gone, calls permissionDisable.
 */
using UnityEngine;
using System.Collections;
using app.native;

/// <summary>
/// Androidのパーミッション確認。許可されていなければ要求し、結果をデリゲートで返す ("Enable" / "Disable")
/// </summary>
public class PermissionChk : MonoBehaviour {
	public delegate void PermissionEnable(string str);
	public delegate void PermissionDisable(string str);

	public PermissionEnable permissionEnable;
	public PermissionDisable permissionDisable;

	private const int REQUEST_CODE = 10;

	private string m_Permission;
	private string m_Title;
	private string m_Message;
	private bool m_Retry = false;

	/// <summary>
	/// 生成 (parentの子に専用のオブジェクトを作る)
	/// </summary>
	public static PermissionChk create(GameObject parent) {
		var obj = new GameObject("PermissionChk");
		obj.transform.SetParent(parent.transform, false);
		return obj.AddComponent<PermissionChk>();
	}

	/// <summary>
	/// 確認するパーミッションと、拒否されたときのダイアログの文言
	/// </summary>
	public void setup(string permission, string title, string message) {
		m_Permission = permission;
		m_Title = title;
		m_Message = message;
		StartCoroutine(確認());
	}

	private IEnumerator 確認() {
		// デリゲートが設定されるのを待つ
		yield return null;

		if (NativeBridge.isSelfPermission(m_Permission) == false) {
			// パーミッション要求
			NativeBridge.SetPermissionReqResultCallback(gameObject.name, "onPermissionReqResultCallback");
			NativeBridge.requestPermissions(m_Permission, REQUEST_CODE);
			yield return null;

			//パーミッションウィンドウが下ろされるまで待機
			while (NativeBridge.isPermissionWindowEnable(m_Permission) == true) {
				// onPermissionReqResultCallback sets m_Retry and this loop consumes it, so each
				// Retry message triggers exactly one new request.
				if (m_Retry == true) {
					m_Retry = false;
					NativeBridge.requestPermissions(m_Permission, REQUEST_CODE);
				}
				yield return null;
			}
		}

		if (NativeBridge.isSelfPermission(m_Permission) == true) {
			if (permissionEnable != null) {
				permissionEnable("Enable");
			}
			yield break;
		}

		// 拒否された
		var dialog = app.ui.dialog.OKボタン付きダイアログ.create().setup(
			"パーミッション確認",
			m_Title,
			m_Message,
			() => { },
			null,
			true
		);
		while (dialog != null) {
			yield return null;
		}

		if (permissionDisable != null) {
			permissionDisable("Disable");
		}
	}

	// PermissionReqResultCallback取得
	public void onPermissionReqResultCallback(string str) {
		// Any other string is ignored; the grant itself is read later through isSelfPermission.
		if (str == "Retry") {
			m_Retry = true;
		}
	}
}
