/*
 * Keeps the page label and the previous/next controls in step with a page index property shared
 * with BookView's scroll rect. Every value change updates a one-based label and disables or hides
 * the controls at either end. The arrow buttons step the index within 0 to lastPageIndex and force
 * a notify. A coroutine started in setup keeps the prompt buttons blinking while this component
 * runs.
 */
using System;
using System.Collections;
using app.sound;
using briteren.framework;
using briteren.framework.util;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

namespace app.scene.maingame.menu.collection
{
	public class PageController : Scene.Object
	{
		[Serializable]
		public class Prefab
		{
			[SerializeField]
			public Text _pageIndex;

			[SerializeField]
			public Button _prevPageButton;

			[SerializeField]
			public Button _nextPageButton;

			[SerializeField]
			public Button _prevPagePromptButton;

			[SerializeField]
			public Button _nextPagePromptButton;
		}

		[SerializeField]
		private Prefab _prefab;

		private ReactiveProperty<int> _pageIndexProperty;

		public PageController setup(int lastPageIndex, ReactiveProperty<int> pageIndexProperty)
		{
			_pageIndexProperty = pageIndexProperty;
			// Subscriptions are tied to this component via AddTo, so they end when it is
			// destroyed.
			_pageIndexProperty.Subscribe(delegate(int pageIndex)
			{
				onPageChange(pageIndex, lastPageIndex);
			}).AddTo(this);
			_prefab._prevPageButton.OnClickAsObservable().Subscribe(delegate
			{
				Debug.Log("前ページボタン選択時処理");
				Managers.soundManager.requestPlay(SoundResourcesList.Type.決定);
				// Clamping keeps the index on the first page; at index 0 it stays 0 and the forced
				// notify still refreshes the view.
				int value = Mathf.Clamp(pageIndexProperty.Value - 1, 0, lastPageIndex);
				pageIndexProperty.SetValueAndForceNotify(value);
				onPageChange(pageIndexProperty.Value, lastPageIndex);
			}).AddTo(this);
			_prefab._nextPageButton.OnClickAsObservable().Subscribe(delegate
			{
				Debug.Log("次ページボタン選択時処理");
				Managers.soundManager.requestPlay(SoundResourcesList.Type.決定);
				int value = Mathf.Clamp(pageIndexProperty.Value + 1, 0, lastPageIndex);
				pageIndexProperty.SetValueAndForceNotify(value);
				onPageChange(pageIndexProperty.Value, lastPageIndex);
			}).AddTo(this);
			onPageChange(pageIndexProperty.Value, lastPageIndex);
			StartCoroutine(ページプロンプト点滅処理());
			return this;
		}

		private void onPageChange(int pageIndex, int lastPageIndex)
		{
			// Index 0 with lastPageIndex 2 reads 1/3.
			_prefab._pageIndex.text = pageIndex + 1 + "/" + (lastPageIndex + 1);
			if (pageIndex == 0)
			{
				_prefab._prevPageButton.interactable = false;
				_prefab._prevPagePromptButton.gameObject.SetActive(value: false);
			}
			else
			{
				_prefab._prevPageButton.interactable = true;
				_prefab._prevPagePromptButton.gameObject.SetActive(value: true);
			}
			if (pageIndex == lastPageIndex)
			{
				_prefab._nextPageButton.interactable = false;
				_prefab._nextPagePromptButton.gameObject.SetActive(value: false);
			}
			else
			{
				_prefab._nextPageButton.interactable = true;
				_prefab._nextPagePromptButton.gameObject.SetActive(value: true);
			}
		}

		private IEnumerator ページプロンプト点滅処理()
		{
			float angle = 0f;
			float deltaAngle = 2f;
			// The angle grows 2 degrees per frame and alpha is its sine, so the shared blink of
			// both prompts repeats every 180 frames.
			while (true)
			{
				angle += deltaAngle;
				float value = (float)Math.Sin(angle * Mathf.Deg2Rad);
				_prefab._nextPagePromptButton.GetComponent<Image>().color = new Color(1f, 1f, 1f, value);
				_prefab._prevPagePromptButton.GetComponent<Image>().color = new Color(1f, 1f, 1f, value);
				yield return null;
			}
		}
	}
}
