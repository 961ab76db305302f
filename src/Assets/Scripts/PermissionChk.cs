using UnityEngine;
using System.Collections;

/// <summary>
/// Androidのパーミッション確認
/// 許可済みでなければ要求し、許可されたら permissionEnable("Enable")
/// 許可されなければ理由の文言を出してから permissionDisable("Disable")
/// </summary>
public class PermissionChk : MonoBehaviour {
	public delegate void PermissionEnable( string str );
	public delegate void PermissionDisable( string str );

	public PermissionEnable permissionEnable;
	public PermissionDisable permissionDisable;

	public static PermissionChk create( GameObject parent ) {
		return parent.createEmptyGameObject("PermissionChk").AddComponent<PermissionChk>();
	}

	/// <summary>
	/// 確認開始
	/// </summary>
	/// <param name="permission">パーミッション名.</param>
	/// <param name="title">許可されなかった時のダイアログのタイトル.</param>
	/// <param name="message">許可されなかった時のダイアログの文言.</param>
	public void setup( string permission, string title, string message ) {
		StartCoroutine(check(permission, title, message));
	}

	IEnumerator check( string permission, string title, string message ) {
		// デリゲートはsetupの後に設定される
		yield return null;

		if( !NativeBridge.isSelfPermission(permission) ) {
			NativeBridge.requestPermissions(permission, 10);
			yield return null;
			while( NativeBridge.isPermissionWindowEnable() ) {
				yield return null;
			}
		}

		if( NativeBridge.isSelfPermission(permission) ) {
			if( permissionEnable != null ) permissionEnable("Enable");
		} else {
			var dialog = app.ui.dialog.OKボタン付きダイアログ.create().setup("パーミッション無効", title, message, () => {});
			while( dialog != null ) {
				yield return null;
			}
			if( permissionDisable != null ) permissionDisable("Disable");
		}
	}
}
