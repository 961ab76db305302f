/*
 * Compares the built-in app version with the version held in the settings data and, when the local
 * one is older, shows an OK dialog whose button opens a store page; otherwise the flow closes at
 * once. The dialog's back key action is set to null, so OK is the only way out of it.
 */
using System;
using System.Collections;
using UnityEngine;
using briteren.framework;
using briteren.framework.flow;
using briteren.framework.request;
using briteren.framework.resource;
using app.ui;
using app.ui.parts.dialog;

namespace app.flow
{
	public class ApplicationVersionCheck : briteren.framework.flow.Flow
	{
		
		public static app.flow.ApplicationVersionCheck create ()
		{
			return briteren.framework.flow.Flow.InstanciateFlow<app.flow.ApplicationVersionCheck> ();
		}
		
		public ApplicationVersionCheck start ()
		{
			StartCoroutine(バージョン確認());
			
			return this;
		}
		
		public IEnumerator バージョン確認 ()
		{
			var version = app.data.DataInterface.setting.pabase.ver;
			// True only when Define.version compares as less than the settings version; an equal
			// or newer local version takes the Close branch.
			var updated = Define.version.CompareTo (version) < 0;
			
			if (updated) {
				アプリダウンロードダイアログの作成();
			} else {
				Close();
			}
			
			yield return null;
		}
		
		Dialog アプリダウンロードダイアログの作成 ()
		{
			var dialog = OKボタン付きダイアログファクトリ.メッセージダイアログ作成(
				"新規バージョンダウンロード",
				Messages.GetMessage("新規バージョンダウンロード"),
				Messages.GetMessage("新規バージョンダウンロード/文言"),
				() => {
					var url = Define.storeUrl;
					// A non-empty surl from the settings replaces the default Define.storeUrl;
					// null or empty keeps the default.
					if (!string.IsNullOrEmpty(app.data.DataInterface.setting.pabase.surl)) {
						url = app.data.DataInterface.setting.pabase.surl;
					}
					Framework.OpenURL(url, false);
				},
				null,
				false
			);
			dialog.setupBackKeyAction(null);
			
			return dialog;
		}
	}
}
