/*
 * Content of the collection menu. setup places the book view and subscribes the achievement and
 * code scan buttons, with both subscriptions tied to this object's lifetime. The achievement
 * button switches to the achievement menu. The code scan button checks for a camera and shows a
 * notice dialog when none exists; otherwise it either prompts to link the account or asks for
 * confirmation before switching to the code scan menu.
 */
using System;
using System.Collections;
using app.sound;
using app.ui.dialog;
using briteren.framework;
using briteren.framework.util;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

namespace app.scene.maingame.menu.collection
{
	public class MenuContent : app.scene.maingame.menu.MenuContent
	{
		[SerializeField]
		private GameObject _bookViewAnchor;

		private BookView _bookView;

		[SerializeField]
		private Button _achievementButton;

		[SerializeField]
		private Button _codeScanButton;

		public static string prefabPath => "Prefabs/Scene/MainGame/Menu/Collection/MenuContent";

		public static MenuContent create(GameObject parent)
		{
			return BehaviourEx.loadPrefabFromResources<MenuContent>(prefabPath, parent);
		}

		public MenuContent setup()
		{
			_bookView = BookView.create(_bookViewAnchor).setup();
			_achievementButton.OnClickAsObservable().Subscribe(delegate
			{
				onAchievementButton();
			}).AddTo(base.gameObject);
			_codeScanButton.OnClickAsObservable().Subscribe(delegate
			{
				onSelectCodeScanButton();
			}).AddTo(base.gameObject);
			return this;
		}

		private void onAchievementButton()
		{
			Debug.Log("達成報酬ボタン選択時処理");
			Managers.soundManager.requestPlay(SoundResourcesList.Type.決定);
			scene.menuManager.requestChangeMenu<app.scene.maingame.menu.achievement.Menu>();
		}

		private void onSelectCodeScanButton()
		{
			Debug.Log("コードスキャンボタン選択時処理");
			Managers.soundManager.requestPlay(SoundResourcesList.Type.決定);
			// The branch depends only on whether WebCamTexture lists at least one device; no
			// camera is opened here.
			WebCamDevice[] devices = WebCamTexture.devices;
			Debug.Log("カメラ数:" + devices.Length);
			bool hasCamera = devices.Length > 0;
			if (hasCamera)
			{
				StartCoroutine(カメラが有る時の処理());
			}
			else
			{
				StartCoroutine(カメラが無い時の処理());
			}
		}

		private IEnumerator カメラが有る時の処理()
		{
			// Without a link the scan is not offered; the link prompt dialog is shown instead.
			if (!App.link.isLinked)
			{
				yield return wait(DialogFactory.パズドラ連動を促すダイアログ作成());
			}
			else
			{
				yield return wait(コードスキャン確認ダイアログ作成());
			}
		}

		private IEnumerator カメラが無い時の処理()
		{
			Dialog dialog = カメラが無い時のダイアログ作成();
			yield return wait(dialog);
		}

		private Dialog カメラが無い時のダイアログ作成()
		{
			return app.ui.dialog.OKボタン付きダイアログ.create().setup("カメラが無い時のダイアログ", null, Messages.GetMessage("QR/カメラが無い時のダイアログ"), delegate
			{
			});
		}

		/// <summary>
		/// Only the Yes callback acts, requesting the code scan menu; No just closes the dialog.
		/// </summary>
		private Dialog コードスキャン確認ダイアログ作成()
		{
			return app.ui.dialog.YesNoボタン付きダイアログ.create().setup("コードスキャン確認ダイアログ", null, Messages.GetMessage("QR/カメラ起動確認"), delegate
			{
				scene.menuManager.requestChangeMenu<app.scene.maingame.menu.codeScan.Menu>();
			}, delegate
			{
			});
		}
	}
}
