/*
 * Base flow that provides a coroutine to load a cached file, map its text to T with LitJson, and
 * pass the result or the exception to the given callbacks.
 */
using System;
using UnityEngine;
using briteren.framework;
using briteren.framework.flow;
using briteren.framework.request;
using briteren.framework.resource;

namespace app.flow
{
	public class 成功するまでトライ : briteren.framework.flow.Flow<UniRx.Unit>
	{
		/// <param name="cachePath">Cache path.</param>
		protected System.Collections.IEnumerator キャッシュ読み込み<T>(string cachePath, Action<T> onSuccess, Action<Exception> onError)
		{
			// Set by either callback; the loop below polls it each frame, so a caller can yield on
			// this coroutine until the cache read has finished.
			var end = false;
			
			DownloadCache.downloadFromCache(cachePath, www => {
				Debug.Log("キャッシュ読み込み成功");
				
				var jsonString = www.text;
				var jsonData = LitJson.JsonMapper.ToObject<T>(jsonString);

				onSuccess(jsonData);
				
				end = true;
			}, exception => {
				Debug.Log("キャッシュ読み込み失敗");
				
				onError(exception);

				end = true;
			});
			
			while (!end) {
				yield return null;
			}
		}
	}
}
