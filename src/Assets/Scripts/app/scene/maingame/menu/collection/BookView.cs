/*
 * Builds the paged monster collection book. setup sorts the collection by monster ID and splits it
 * into pages of Page.MaxItemInPage entries, laid side by side in 640-unit slots. It hands the
 * zero-based last page index and a shared page index property to both the page controller and the
 * scroll rect. When the scroll rect reports a page change, the book plays a sound and nudges the
 * scroll anchor in the direction of travel.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using app.data;
using app.sound;
using app.ui.util;
using briteren.framework;
using briteren.framework.util;
using UniRx;
using UnityEngine;

namespace app.scene.maingame.menu.collection
{
	public class BookView : Scene.Object
	{
		[SerializeField]
		private GameObject _pageScrollAnchor;

		[SerializeField]
		private PageScrollRect _pageScrollRect;

		[SerializeField]
		private GameObject _pages;

		[SerializeField]
		private PageController _pageController;

		[SerializeField]
		private GameObject _hidePageContents;

		private ReactiveProperty<int> _pageIndexProperty = new ReactiveProperty<int>(0);

		public static string prefabPath => "Prefabs/Scene/MainGame/Menu/Collection/BookView";

		public static BookView create(GameObject parent)
		{
			return BehaviourEx.loadPrefabFromResources<BookView>(prefabPath, parent);
		}

		public BookView setup()
		{
			List<MonsterCollection.Status> statusList = DataInterface.monsterCollection.toList();
			List<MonsterCollection.Status> sortedList = sortBy(statusList).ToList();
			// Ceiling division: with 60 entries and 25 per page, 59 / 25 + 1 gives 3 pages. With
			// no entries it still gives 1 page, which is then empty.
			int pageCount = (sortedList.Count - 1) / Page.MaxItemInPage + 1;
			int pagesWidth = pageCount * 640;
			Vector2 sizeDelta = _pages.transform.GetComponent<RectTransform>().sizeDelta;
			sizeDelta.x = pagesWidth;
			_pages.transform.GetComponent<RectTransform>().sizeDelta = sizeDelta;
			_pages.transform.SetLocalPosX(0f);
			// Each pass takes the first count entries off the front of sortedList, so page 3 of 60
			// gets the last 10. Page centres sit at i * 640 - 320, that is 320, 960 and 1600.
			for (int i = 1; i <= pageCount; i++)
			{
				int count = Mathf.Min(Page.MaxItemInPage, sortedList.Count);
				List<MonsterCollection.Status> monsterBookStatusList = sortedList.GetRange(0, count);
				sortedList.RemoveRange(0, count);
				Page page = Page.create(_pages).setup(i, monsterBookStatusList);
				page.transform.SetLocalPosX(i * 640 - 320);
			}
			_pageController.setup(pageCount - 1, _pageIndexProperty);
			_pageScrollRect.setup(640f, _pageIndexProperty, pageCount - 1);
			_pageScrollRect.onPageChangedAction = onPageChange;
			return this;
		}

		private IEnumerable<MonsterCollection.Status> sortBy(IEnumerable<MonsterCollection.Status> target)
		{
			return from v in target
				orderby v.モンスターID
				select v;
		}

		public void onPageChange()
		{
			Managers.soundManager.requestPlay(SoundResourcesList.Type.縮尺切り替え);
			StartCoroutine(onPageChangeAnimation());
		}

		/// <summary>
		/// Shifts the anchor 8 units right, or left when moving to an earlier page, then eases back
		/// in two short steps, the second starting from half the offset (4), before snapping to the
		/// origin.
		/// </summary>
		public IEnumerator onPageChangeAnimation()
		{
			int delta = 8;
			if (_pageScrollRect.prevPageIndex > _pageScrollRect.currentPageIndex)
			{
				delta = -delta;
			}
			yield return wait(_pageScrollAnchor.tweenController().TweenPosition(new Vector3(0f, 0f, 0f), new Vector3(delta, 0f, 0f), 0.05f));
			yield return wait(_pageScrollAnchor.tweenController().TweenPosition(new Vector3(delta, 0f, 0f), new Vector3(0f, 0f, 0f), 0.025f));
			yield return wait(_pageScrollAnchor.tweenController().TweenPosition(new Vector3(delta / 2, 0f, 0f), new Vector3(0f, 0f, 0f), 0.025f));
			_pageScrollAnchor.transform.localPosition = new Vector3(0f, 0f, 0f);
		}
	}
}
