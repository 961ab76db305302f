/*
 * Runs a simulated beacon search as a chain of dialogs: a yes/no confirmation, a searching dialog
 * held for two seconds, then a success or failure dialog picked at random. The confirmation's left
 * button starts searchBeacon and its right button closes the flow. Either result dialog closes the
 * flow from its OK callback.
 */
using System;
using UnityEngine;
using System.Collections;
using briteren;
using briteren.framework.flow;
using briteren.framework.request;
using briteren.framework.util;
using briteren.framework;
using app.scene;
using app.scene.maingame;
using app.scene.maingame.common;
using app.scene.maingame.menu.treasure;
using app.ui;
using app.ui.parts.dialog;
using app.ui.parts.textView;


namespace app.flow.system
{
	public class BeaconTest : Flow
	{
		public static BeaconTest create()
		{
			return InstanciateFlow<BeaconTest>();
		}

		public BeaconTest start()
		{
			//ビーコンサーチ確認ダイアログ表示
			ビーコンサーチ確認ダイアログ作成 ();

			return this;
		}



		IEnumerator searchBeacon()
		{
			// The searching dialog is shown for a fixed two seconds and then closed, and the loop
			// waits until it compares equal to null before the result dialog appears.
			Dialog dialog = ビーコンサーチ中ダイアログ作成 ();
			yield return new WaitForSeconds (2.0f);

			dialog.requestForClose (true);
			while (dialog != null) {
				yield return null;
			}

			//ランダムで確認ダイアログ表示
			if (UnityEngine.Random.Range(0, 100) < 50) {
				ビーコンサーチ完了ダイアログ作成 ();
			} else {
				ビーコンサーチ失敗ダイアログ作成 ();
			}

			yield return null;
		}







		#region ビーコンサーチ　各ダイアログ作成
		//ビーコンサーチ確認ダイアログ
		Dialog ビーコンサーチ確認ダイアログ作成()
		{
			// Declared before the factory call so the button lambdas, which capture it, can use it
			// once the factory has returned.
			Dialog dialog = null;
			dialog = YesNoボタン付きダイアログファクトリ.メッセージダイアログ作成("ビーコンサーチ確認"
				, Messages.GetMessage("ビーコンサーチ確認")
				, Messages.GetMessage("ビーコンサーチ確認/文言")
				, () => { //ボタンCBLeft
					StartCoroutine(searchBeacon());
					dialog.requestForClose (true);
				}
				, () => { //ボタンCBRight
					dialog.requestForClose (true);
					this.Close ();
				}
				, false);
			return dialog;
		}


		//ビーコンサーチ中ダイアログ
		Dialog ビーコンサーチ中ダイアログ作成()
		{
			return Dialog.create (
				(Dialog d) =>
				{
					d
					.setupNeme("ビーコンサーチ中")
					.setupTitle(Messages.GetMessage("ビーコンサーチ中"))
					.setupContent<TextView>(
						(content) => {
							content.setText(Messages.GetMessage("ビーコンサーチ中/文言"), true);
						}, TextView.prefabPath, true)
					.setupContent<LoadingAnimation>(
						(content) => {
							
						}, LoadingAnimation.prefabPath, true)
					;

				});
		}


		//ビーコンサーチ完了ダイアログ
		Dialog ビーコンサーチ完了ダイアログ作成()
		{
			return OKボタン付きダイアログファクトリ.メッセージダイアログ作成("ビーコンサーチ完了"
				, Messages.GetMessage("ビーコンサーチ完了")
				, Messages.GetMessage("ビーコンサーチ完了/文言")
				, () =>
				{ //ボタンCB
					this.Close ();
				}, null
				, true);
		}


		//ビーコンサーチ失敗ダイアログ
		Dialog ビーコンサーチ失敗ダイアログ作成()
		{
			return OKボタン付きダイアログファクトリ.メッセージダイアログ作成("ビーコンサーチ失敗"
				, Messages.GetMessage("ビーコンサーチ失敗")
				, Messages.GetMessage("ビーコンサーチ失敗/文言")
				, () =>
				{ //ボタンCB
					this.Close ();
				}, null
				, true);
		}
		#endregion





	}

}
