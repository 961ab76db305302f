/*
 * Runs the map's search button as a regenerating energy gauge. Each frame, updateButtonState
 * derives energy from the time left until DataInterface.ts_time, fills the blue and red images,
 * shows the countdown and shows or hides the button. A qualifying tap runs the drop Get flow and
 * then a Search request on the parent Menu, and the button component stays disabled until they
 * end. The owning Menu's close-start event and OnDisable both clear the effects.
 */
using UnityEngine;
using System.Collections;
using System.Linq;
using System.Collections.Generic;
using briteren.framework.util;
using briteren.framework.request;
using System;
using UniRx;
using app.data;
using app.scene.maingame.menu.map.request;
using app.ui.dialog;
using app.data.common;
using briteren.framework;
using UnityEngine.UI;
using app.scene.maingame.radar;
using app.scene.maingame.radar.target.drop;
using app.flow.drop;
using LitJson;

namespace app.scene.maingame.menu.map
{
	public class SearchButton : Scene.Object
	{
		[SerializeField]private GameObject _cloneTemplate;
		[SerializeField]private Button _button;
		[SerializeField]private Image _energyImageBlue;
		[SerializeField]private Image _energyImageRed;
		[SerializeField]private Text _timeLeftText;
		GameObject _searchEffect;
		[SerializeField]private GameObject _searchEffectRoot;
		[SerializeField]private GameObject _searchPossibleEffectObj;
		private static string prefabPath = "Prefabs/Scene/MainGame/Menu/Map/SearchButton";
		public static SearchButton create(GameObject parent)
		{
			return BehaviourEx.loadPrefabFromResources<app.scene.maingame.menu.map.SearchButton> (prefabPath, parent);
		}
		public SearchButton setup (Menu menu)
		{
			menu.closeStartEvent.AsObservable ()
					.Subscribe (_ => {
						PerticreHelper.SetActive (_searchPossibleEffectObj, false);
						if (_searchEffect != null) {
							GameObject.Destroy (_searchEffect);
						}
						
					}).AddTo (this.gameObject);
			return this;
		}

		/// <summary>
		/// Set on each accepted tap. Null means no search has happened yet, which counts as
		/// intervaled.
		/// </summary>
		DateTime? lastSearchTime = null;
		bool isIntervaled{
			get{
				if (!lastSearchTime.HasValue) {
					return true;
				}
				// The button stays hidden for 3 seconds after a tap even when energy is left.
				if ((DateTime.Now - lastSearchTime.Value).TotalSeconds >= 3) {
					return true;
				}
				return false;
			}
		}
		/// <summary>
		/// Counts whole quarters of the blue gauge: blue 0.6 gives 0.6 / 0.25 = 2.4, which
		/// truncates to 2.
		/// </summary>
		int serachableCount{ get{ return (int)(energyPercentageBlue () / 0.25f); } }

		DateTime energyMaxTime{ 
			get{ 
				return DataInterface.ts_time;
			} 
		}

		TimeSpan energyMaxTimeTimeSpan{ 
			get{ 
				TimeSpan timeSpan = energyMaxTime - Framework.clientTime;
				// Clamped so that a max time already passed reads as zero remaining, which means
				// full energy.
				if (timeSpan.TotalSeconds < 0)
					return default(TimeSpan);
				return timeSpan; 
			} 
		}

		string formatToTime (int totolSeconds)
		{
			if (totolSeconds < 0) {
				totolSeconds = 0;
			}
			int minute = totolSeconds / 60;
			// Minutes wrap at 15, so 1000 seconds (16 min 40 s) shows 01:40.
			minute %= 15;
			int seconds = (totolSeconds) % 60; 
			return string.Format ("{0:D2}", minute) + ":" + string.Format ("{0:D2}", seconds);
		}

		float energyPercentageBlue ()
		{ 
			// One hour until ts_time spans the whole gauge: 1800 seconds left gives 1 - 0.5 = 0.5,
			// and anything over 3600 clamps to 0.
			return Mathf.Clamp01 (1 - (float)(energyMaxTimeTimeSpan.TotalSeconds / 3600));
		}

		float energyPercentageRed ()
		{
			// Red snaps blue down to the last whole quarter, so 0.6 shows as 0.5.
			return 0.25f * serachableCount;
		}

		bool isTapable{ get{ return serachableCount > 0; } }

		void updateButtonState ()
		{
			//状態更新
			_timeLeftText.text = formatToTime((int)energyMaxTimeTimeSpan.TotalSeconds);
			if (serachableCount == 4) {
				if (_timeLeftText.gameObject.activeSelf)
					_timeLeftText.gameObject.SetActive(false);
			} else {
				if (!_timeLeftText.gameObject.activeSelf)
					_timeLeftText.gameObject.SetActive(true);
			}

			_energyImageBlue.fillAmount = energyPercentageBlue ();
			_energyImageRed.fillAmount = energyPercentageRed ();

			//状態反映
			if (isTapable&&isIntervaled) {
				// Checked against activeSelf so the effect and the button are switched only when
				// the state changes.
				if (!_button.gameObject.activeSelf) {
					PerticreHelper.SetActive (_searchPossibleEffectObj, true);
					_button.gameObject.SetActive (true);
				}
			} else {
				if (_button.gameObject.activeSelf) {
					PerticreHelper.SetActive (_searchPossibleEffectObj, false);
					_button.gameObject.SetActive (false);
				}
			}
		}

		void Start ()
		{

			PerticreHelper.SetActive (_searchPossibleEffectObj, false);
			if (_button.gameObject.activeSelf) {
				PerticreHelper.SetActive (_searchPossibleEffectObj, true);
			}

			Observable.EveryUpdate ()
				.Subscribe (_ => {

					updateButtonState ();

				}).AddTo (this.gameObject);
			// A tap passes only with exactly one touch, the radar not busy and the scene UI
			// unlocked. The charge count is checked again before the search starts.
			_button.OnClickAsObservable()
			.Where((_)=>Input.touchCount==1)
			.Where ((_) => { // 捜索処理中の場合は捜索できない
				return !scene.radar.isBusy ();
			})
			.Where((_)=>
			{ 
				return !scene.uiLock.isLocked;
			})
			.Subscribe (_ => {
				Debug.Log ("サーチボタンが押されました");
				if (serachableCount > 0) {
					lastSearchTime = DateTime.Now;
					StartCoroutine (サーチ前処理 ());
				}

			}).AddTo (this.gameObject);
		}

		IEnumerator サーチ前処理 ()
		{
			Debug.Log ("サーチ前処理");
			Observable.Return (Unit.Default)
				.Do (_ => {
					// Disabling the Button component blocks further clicks while the requests run.
					// Both the error path and サーチ処理 enable it again.
					_button.enabled = false;
				})
				.SelectMany (_ => { return app.flow.drop.Get.create().start(); })
				.Subscribe (response => {
					
					StartCoroutine (サーチ処理 ());

				}, error => {
					_button.enabled = true;
					App.apiManager.onError (error);
				}).AddTo (this.gameObject);
			// The coroutine ends at once, and the flow continues inside the subscription.
			yield return null;
		}

		IEnumerator サーチ処理 ()
		{	
			Debug.Log ("サーチ処理");

			Menu menu = this.getComponentForParentDirection<Menu>();
			// Search is added to the nearest Menu ancestor and given this button. The request is
			// registered with that menu's input-blocking locks before the code waits on it.
			var request = menu.gameObject.AddComponent<app.scene.maingame.menu.map.request.Search>().setup(this).start();
			menu.inputBlocking.locks.@get(request);
			yield return wait(request);

			_button.enabled = true;
		}


		public void onSearchSuccessEffect(){
			Debug.Log ("サーチ成功時演出処理");
			// The clone is registered with the treasure ViewManager's searching locks and played
			// through a ParticleManager. It is kept in _searchEffect so that closing the menu or
			// OnDisable can destroy it.
			_searchEffect = _cloneTemplate.Clone (_searchEffectRoot);
			_searchEffect.gameObject.SetActive (true);
			PerticreHelper.SetActive (_searchEffect, true);
			app.scene.maingame.radar.target.treasure.ViewManager.instance.treasureSearchingLocks.@get (_searchEffect);
			_searchEffect.AddComponent<ParticleManager> ().play (true, 5);
		}

		public void onSearch (app.scene.maingame.radar.Radar.SearchResult searchResult)
		{
			scene.radar.onSearch (searchResult);
		}

		void OnEnable(){
			// Restores the possible-search effect on re-enable only when the button is shown and
			// at least one charge is available.
			if (isTapable&&_button.gameObject.activeSelf) {
				PerticreHelper.SetActive (_searchPossibleEffectObj, true);
			}
		}

		void OnDisable(){
			PerticreHelper.SetActive (_searchPossibleEffectObj, false);
			if (_searchEffect != null) {
				GameObject.Destroy (_searchEffect);
			}
		}
	}
}
