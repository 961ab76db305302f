/*
 * Drives the QR code scan screen. Load loads the prefab under parent and activates it. setup must
 * then be called: it shows an option toggle bound to the stored qrCameraMode and starts a camera
 * permission check. The permission result either wires the decode controller and starts the device
 * camera, or calls Stop, which raises onQRScanDestroy. Scanned text reaches onQRScanSuccess
 * through qrScanFinished, gated by isScanFinished so only one result is delivered until that flag
 * is cleared again. Camera mode changes are saved to the option settings after a short delay and
 * echoed through changeQRCameraModeCallBack.
 */
using app.data;
using app.scene.maingame.menu.others.option;
using app.ui.dialog;
using briteren.framework.util;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

namespace app.scene.maingame.menu.codeScan
{
	public class QRCodeDecoder : Scene.Object
	{
		public delegate void QRScanSuccess(string str);

		public delegate void QRScanDestroy();

		public delegate void ChangeQRCameraModeCallBack(bool mode);

		public QRScanSuccess onQRScanSuccess;

		public QRScanDestroy onQRScanDestroy;

		public ChangeQRCameraModeCallBack changeQRCameraModeCallBack;

		[SerializeField]
		private OptionItem m_OptionItem;

		public bool m_IsScanFinished;

		private PermissionChk m_PermissionChk;

		[SerializeField]
		public QRCodeDecodeController e_qrController;

		public DeviceCameraController m_DeviceCameraController;

		public static string prefabPath => "Prefabs/Scene/MainGame/Menu/CodeScan";

		public bool isScanFinished
		{
			get
			{
				return m_IsScanFinished;
			}
			set
			{
				m_IsScanFinished = value;
			}
		}

		public static QRCodeDecoder Load(GameObject parent)
		{
			GameObject gameObject = BehaviourEx.loadPrefabFromResources(prefabPath + "/QRCodeDecoder", parent);
			gameObject.SetActive(true);
			return gameObject.GetComponent<QRCodeDecoder>();
		}

		public void setup()
		{
			Debug.Log("codeScan:setup");
			m_OptionItem.gameObject.SetActive(true);
			m_OptionItem.setup("高画質", DataInterface.optionSettings.Value.qrCameraMode, onChangeCameraMode);
			m_PermissionChk = PermissionChk.create(base.gameObject);
			m_PermissionChk.setup("android.permission.CAMERA", null, Messages.GetMessage("Androidカメラの使用許可/文言"));
			m_PermissionChk.permissionEnable = permissionResult;
			m_PermissionChk.permissionDisable = permissionResult;
		}

		/// <summary>
		/// Handles both the enabled and the disabled permission outcome. The checker is destroyed
		/// first in either case, and only the exact string "Enable" hooks the scan event and starts
		/// the camera.
		/// </summary>
		public void permissionResult(string str)
		{
			Object.Destroy(m_PermissionChk.gameObject);
			m_PermissionChk = null;
			if (str == "Enable")
			{
				if (e_qrController != null)
				{
					e_qrController.onQRScanFinished += qrScanFinished;
				}
				m_DeviceCameraController.setup();
			}
			else
			{
				Stop();
			}
		}

		private void qrScanFinished(string dataText)
		{
			if (!isScanFinished)
			{
				isScanFinished = true;
				if (onQRScanSuccess != null)
				{
					onQRScanSuccess(dataText);
				}
			}
		}

		private void onChangeCameraMode(bool mode)
		{
			StartCoroutine(changeQRCameraModeWait(mode));
		}

		/// <summary>
		/// Waits half a second before saving, then forces a notify so observers of optionSettings
		/// run even when the mode equals the stored value.
		/// </summary>
		private IEnumerator changeQRCameraModeWait(bool mode)
		{
			yield return new WaitForSeconds(0.5f);
			app.data.OptionSettings option = DataInterface.optionSettings.Value;
			option.qrCameraMode = mode;
			DataInterface.optionSettings.SetValueAndForceNotify(option);
			if (changeQRCameraModeCallBack != null)
			{
				changeQRCameraModeCallBack(mode);
			}
			yield return null;
		}

		public void Reset()
		{
			if (e_qrController != null)
			{
				e_qrController.Reset();
			}
		}

		/// <summary>
		/// Stops the decode controller's work when this component is destroyed.
		/// </summary>
		public void OnDestroy()
		{
			if (e_qrController != null)
			{
				Debug.Log("カメラ終了");
				e_qrController.StopWork();
			}
		}

		public void Stop()
		{
			if (onQRScanDestroy != null)
			{
				onQRScanDestroy();
			}
		}
	}
}
