/*
 * Draws one achievement row and its detail dialog. setup styles the row from an
 * Achievements.Status: the title panel is purple for repeatable achievements and blue otherwise, a
 * finished one-time achievement gets a full gold bar and the shade, and any other row gets a green
 * bar scaled to its rate; setup also wires the detail button. setupCompleteAnimation instead
 * prepares a row one step short of its quota and runs startCompleteAnimation, which fills the bar
 * and pulses the row. A detail press wraps the dialog coroutine in a WaitForComplete on the parent
 * Menu and hands it to that menu's input locks.
 */
using UnityEngine;
using System.Collections;

using uTools;
using System.Collections.Generic;
using briteren.framework;
using briteren.framework.util;

using app.ui.dialog;
using app.ui.dialog.parts;
using app.ui.parts;
using app.ui.parts.textView;
using app.ui.parts.listView;

using UniRx;
using app.web.api;
using app.data;

namespace app.scene.maingame.menu.achievement
{
	public class ListViewItem : Scene.Object 
	{
		[SerializeField]
		UnityEngine.UI.Image _frame;

		[SerializeField]
		UnityEngine.UI.Image _titlePanel;

		[SerializeField]
		UnityEngine.UI.Text _title;

		[SerializeField]
		GameObject _progressGauge;

		[SerializeField]
		UnityEngine.UI.Image _progressBar;

		[SerializeField]
		UnityEngine.UI.Text _progressStatus;

		[SerializeField]
		UnityEngine.UI.Button _詳細ボタン;

		[SerializeField]
		UnityEngine.UI.Image _shade;

		public static string prefabPath = "Prefabs/Scene/MainGame/Menu/Achievement/ListViewItem";

		public static ListViewItem create(GameObject parent)
		{
			return ListViewItem.loadPrefabFromResources<ListViewItem>(prefabPath, parent);
		}

		/// <summary>
		/// With detailButton false, the button stays visible but its Button component is turned
		/// off, so presses do nothing.
		/// </summary>
		public ListViewItem setup(Achievements.Status achievementStatus, bool detailButton=true)
		{
			_title.text = achievementStatus.タイトル;
			_title.color = new Color(1.0f,0.9f,0.0f,1.0f);
			_progressStatus.text = 達成率テキスト(achievementStatus);

			_shade.gameObject.SetActive(false);
			_titlePanel.sprite =  uGUIHelper.GetSprite("Atlas_menu", "col_ach_titleback_blue_");
			if(achievementStatus.何回でも取れる) {
				_titlePanel.sprite =  uGUIHelper.GetSprite("Atlas_menu", "col_ach_titleback_purple_");
			} else {
				_titlePanel.sprite =  uGUIHelper.GetSprite("Atlas_menu", "col_ach_titleback_blue_");
			}
			// Repeatable achievements never take this branch even when 達成済み is set, so they keep
			// the green bar and no shade.
			if(achievementStatus.達成済み && !achievementStatus.何回でも取れる)
			{
				_progressBar.sprite = uGUIHelper.GetSprite("Atlas_menu", "col_bar_max_");
				_progressStatus.color = Color.yellow;
				_progressBar.gameObject.setlocalScale(new Vector3(1.0f, 1.0f, 1.0f));
				_progressBar.gameObject.SetActive(true);
				_shade.gameObject.SetActive(true);
			}
			else
			{
				_progressBar.sprite = uGUIHelper.GetSprite("Atlas_menu", "col_bar_green_");
				// The bar's x scale is 達成率 itself, so it is read as a fraction: 0.4 draws the bar
				// at four tenths of its full width.
				_progressBar.gameObject.setlocalScale(new Vector3(achievementStatus.達成率, 1.0f, 1.0f));
				_progressBar.gameObject.SetActive(true);
			}

			if(detailButton)
			{
				// AddTo ties the subscription to this row's GameObject, so it ends when the row is
				// destroyed.
				_詳細ボタン.OnClickAsObservable()
				.Subscribe(_=>
				{
					詳細ボタン選択時(achievementStatus);
				}).AddTo(gameObject);
			}
			else
			{
				_詳細ボタン.enabled = false;
			}
			
			
			return this;
		}

		public ListViewItem setupCompleteAnimation(Achievements.Status achievementStatus)
		{
			_title.text = achievementStatus.タイトル;
			_title.color = new Color(1.0f,0.9f,0.0f,1.0f);
			// Shows the count one short of the quota, e.g. ノルマ 5 gives "4/5"; the animation later
			// replaces this text with the "達成" message.
			_progressStatus.text = (achievementStatus.ノルマ -1) + "/" + achievementStatus.ノルマ;
			_shade.gameObject.SetActive(false);
			_詳細ボタン.gameObject.SetActive(false);

			// sizeDelta is a struct copy, so it is edited and then written back to set the gauge
			// width to 530.
			var position = _progressGauge.GetComponent<RectTransform>().sizeDelta;
			position.x = 530.0f;
			_progressGauge.GetComponent<RectTransform>().sizeDelta = position;

			_frame.sprite = uGUIHelper.GetSprite("Atlas_menu", "col_ach_frame01_");

			if(achievementStatus.何回でも取れる) {
				_titlePanel.sprite =  uGUIHelper.GetSprite("Atlas_menu", "col_ach_titleback_purple_");
			} else {
				_titlePanel.sprite =  uGUIHelper.GetSprite("Atlas_menu", "col_ach_titleback_blue_");
			}
			_progressBar.sprite = uGUIHelper.GetSprite("Atlas_menu", "col_bar_green_");
			_progressBar.gameObject.setlocalScale(new Vector3(0.0f, 1.0f, 1.0f));
			_progressBar.gameObject.SetActive(true);
			// The coroutine runs on this component, so it stops if the row is disabled or
			// destroyed.
			StartCoroutine(startCompleteAnimation());

			return this;
		}

		public IEnumerator startCompleteAnimation()
		{
			yield return wait(0.75f);
			var progressBarNormalScale = _progressBar.gameObject.transform.localScale;
			var progressBarMaxScale = new Vector3(1.0f, 1.0f, 1.0f);
			// This bar tween is not awaited; the next lines switch to the max sprite and full
			// scale at once.
			_progressBar.gameObject.tweenController().TweenScale(progressBarNormalScale, progressBarMaxScale, 0.25f, EaseType.easeInQuad);
			_progressBar.sprite = uGUIHelper.GetSprite("Atlas_menu", "col_bar_max_");
			_progressBar.gameObject.setlocalScale(new Vector3(1.0f, 1.0f, 1.0f));
			_progressBar.gameObject.SetActive(true);
			_progressStatus.text = Messages.GetMessage("達成");
			_progressStatus.color = Color.yellow;

			var fromNormalScale = new Vector3(1.0f, 1.0f, 1.0f);
			var toBiggerScale = new Vector3(1.15f, 1.15f, 1.15f);
			// Pulses the whole row to 1.15 and back at 0.1 s each, waiting for each tween, then
			// holds 0.5 s before the coroutine ends.
			yield return wait(gameObject.tweenController().TweenScale(fromNormalScale, toBiggerScale, 0.1f, EaseType.easeInQuad));
			yield return wait(gameObject.tweenController().TweenScale(toBiggerScale, fromNormalScale, 0.1f, EaseType.easeInQuad));
			yield return wait(0.5f);
		}

		public string 達成率テキスト(Achievements.Status achievementStatus)
		{
			// Once 達成済み is set, the "達成" message is shown whatever the counts are; otherwise a row
			// with 3 of a quota of 10 shows "3/10".
			if(achievementStatus.達成済み)
				return Messages.GetMessage("達成");
			else
				return achievementStatus.達成数Ex+"/"+achievementStatus.ノルマ;
		}

		void 詳細ボタン選択時(Achievements.Status achievementStatus)
		{
            Managers.soundManager.requestPlay (app.sound.SoundResourcesList.Type.決定);

			// Looks upward in the hierarchy for the owning achievement Menu; the next lines use
			// that menu directly.
			var menu = getComponentForParentDirection<Menu>();
			// The dialog coroutine runs inside a WaitForComplete component added to the menu, and
			// that object is registered with the menu's inputBlocking locks.
			var waitForComplete = menu.gameObject.AddComponent<briteren.framework.request.WaitForComplete>().setup(詳細ボタン選択時処理(achievementStatus));
			menu.inputBlocking.locks.get(waitForComplete);
		}

		IEnumerator 詳細ボタン選択時処理(Achievements.Status achievementStatus)
		{
			// Waits until the dialog created here finishes.
			yield return wait(アチーブメント詳細ダイアログ.create().setup(achievementStatus));
		}
	}

	public class アチーブメント詳細ダイアログ : app.ui.dialog.OKボタン付きダイアログ
	{
		public static アチーブメント詳細ダイアログ create()
		{
			return アチーブメント詳細ダイアログ.create<アチーブメント詳細ダイアログ>();
		}

		public アチーブメント詳細ダイアログ setup(Achievements.Status achievementStatus)
		{
			// The layout's content is a DetailView built from the same status as the row, and the
			// OK handler adds nothing of its own.
			setup
			(
				DialogTitle:"アチーブメント詳細ダイアログ",
				initialize: layout => 
				{
					layout.setupContent<DetailView>(anchor => 
					{
						return DetailView.create(anchor).setup(achievementStatus);
					});
				},
				onOKButtonSelected : () => 
				{
				}
			);
			return this;
		}
	}
}
