/*
 * Content of the option dialog. setup adds four OptionItem toggles, for music, sound effects,
 * scrollbar and GPS position display, each starting from the shared optionSettings value. Each
 * toggle's callback writes the new value back into optionSettings and forces a notification, but
 * only when it differs from the stored value, so a repeated report of the same value changes
 * nothing. Turning GPS display on also opens an explanation dialog and closes the option dialog,
 * and that dialog's OK opens a fresh option dialog.
 */
using UnityEngine;
using System;
using UniRx;
using briteren.framework.util;

namespace app.scene.maingame.menu.others.option
{
	public class DialogContent : Scene.Object
	{
		/// <summary>
		/// The dialog this content sits in, set by setup and used by the GPS toggle to close it.
		/// </summary>
		Dialog _dialog;

		public static string prefabPath
		{
			get{return "Prefabs/Scene/MainGame/Menu/Others/Option/DialogContent";}
		}

		public static DialogContent create(GameObject parent)
		{
			DialogContent instance = CoroutineBehaviour.loadPrefabFromResources<DialogContent>(parent, prefabPath);
			instance.gameObject.SetActive(true);
			return instance;
		}

		public void setup(Dialog dialog)
		{
			_dialog = dialog;

			音楽オプションセットアップ();
			効果音オプションセットアップ();
			スクロールバーオプションセットアップ();
			GPS現在位置表示オプションセットアップ();

			setupSize();
		}

		void setupSize()
		{
			// Sums the preferred heights of the LayoutElements in child objects, skipping any on
			// this object itself.
			float preferredHeight = 0.0f;

			foreach(UnityEngine.UI.LayoutElement layoutElement in GetComponentsInChildren<UnityEngine.UI.LayoutElement>())
			{
				if(layoutElement.gameObject == gameObject)continue;

				preferredHeight += layoutElement.preferredHeight;
			}
		}

		public void 音楽オプションセットアップ()
		{
			OptionItem.create(gameObject)
				.setup(
					Messages.GetMessage("オプション/音楽"),
					app.data.DataInterface.optionSettings.Value.enableBgm,
					value =>
					{
						briteren.framework.Managers.soundManager.requestPlay(app.sound.SoundResourcesList.Type.決定);

						Debug.Assert(app.data.DataInterface.optionSettings != null);
						// The same settings object is changed and written back, so the forced
						// notify is what tells listeners about the change, since the reference
						// stays the same.
						if(app.data.DataInterface.optionSettings.Value.enableBgm != value)
						{
							Debug.Log("オプション変更/音楽=>" + value);
							app.data.OptionSettings optionSettings = app.data.DataInterface.optionSettings.Value;
							optionSettings.enableBgm = value;
							app.data.DataInterface.optionSettings.SetValueAndForceNotify(optionSettings);
						}
					}
				);
		}

		public void 効果音オプションセットアップ()
		{
			OptionItem.create(gameObject)
				.setup(
					Messages.GetMessage("オプション/効果音"),
					app.data.DataInterface.optionSettings.Value.enableSe,
					value =>
					{
						// The 決定 sound plays only when sound effects are being turned on; turning
						// them off plays nothing.
						if(!value)
						{
						}
						else
						{
							briteren.framework.Managers.soundManager.requestPlay(app.sound.SoundResourcesList.Type.決定);
						}

						Debug.Assert(app.data.DataInterface.optionSettings != null);
						if(app.data.DataInterface.optionSettings.Value.enableSe != value)
						{
							Debug.Log("オプション変更/効果音=>" + value);
							app.data.OptionSettings optionSettings = app.data.DataInterface.optionSettings.Value;
							optionSettings.enableSe = value;
							app.data.DataInterface.optionSettings.SetValueAndForceNotify(optionSettings);
						}
					}
				);
		}

		public void スクロールバーオプションセットアップ()
		{
			OptionItem.create(gameObject)
				.setup(
					Messages.GetMessage("オプション/スクロールバー"),
					app.data.DataInterface.optionSettings.Value.enableScrollbar,
					value =>
					{
						briteren.framework.Managers.soundManager.requestPlay(app.sound.SoundResourcesList.Type.決定);

						Debug.Assert(app.data.DataInterface.optionSettings != null);
						if(app.data.DataInterface.optionSettings.Value.enableScrollbar != value)
						{
							Debug.Log("オプション変更/スクロールバー=>" + value);
							app.data.OptionSettings optionSettings = app.data.DataInterface.optionSettings.Value;
							optionSettings.enableScrollbar = value;
							app.data.DataInterface.optionSettings.SetValueAndForceNotify(optionSettings);
						}
					}
				);
		}

		public void GPS現在位置表示オプションセットアップ()
		{
			OptionItem.create(gameObject)
				.setup(
					Messages.GetMessage("オプション/位置座標表示"),
					app.data.DataInterface.optionSettings.Value.enableDisplayGpsLocation,
					value =>
					{
						briteren.framework.Managers.soundManager.requestPlay(app.sound.SoundResourcesList.Type.決定);

						Debug.Assert(app.data.DataInterface.optionSettings != null);
						if(app.data.DataInterface.optionSettings.Value.enableDisplayGpsLocation != value)
						{
							Debug.Log("オプション変更/位置座標表示=>" + value);
							app.data.OptionSettings optionSettings = app.data.DataInterface.optionSettings.Value;
							optionSettings.enableDisplayGpsLocation = value;
							app.data.DataInterface.optionSettings.SetValueAndForceNotify(optionSettings);
						}

						// Turning GPS display on opens the explanation dialog and closes this one;
						// turning it off only saves the setting.
						if(value)
						{
							位置情報ON設定時ダイアログ作成();
							_dialog.requestForClose(true);
						}
					}
				);
		}

		private app.ui.dialog.Dialog 位置情報ON設定時ダイアログ作成()
		{
			return app.ui.dialog.OKボタン付きダイアログ.create()
				.setup(
					title: "",
					message: null,
					contents: Messages.GetMessage("位置情報ON設定時文言"),
					onOK: () =>
					{
						// OK opens a new option dialog, so the user returns to the options.
						Dialog.create().setup();
					},
					onSetupContent: null,
					backKeyShortcutEnable: true
				);
		}
	}
}
