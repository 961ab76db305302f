/*
 * Fills the achievement detail panel. create loads the prefab under a parent. setup then writes
 * the fixed condition and reward headings and builds a RegionalTextView in each region from the
 * status's 達成条件テキスト and 報酬テキスト. setup must follow create, because the regions come from the loaded
 * prefab.
 */
using UnityEngine;

using uTools;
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
	public class DetailView : Scene.Object 
	{
		[SerializeField]
		UnityEngine.UI.Text _conditionTitleText;

		[SerializeField]
		GameObject _conditionTextViewRegion;
		/// <summary>
		/// Built inside _conditionTextViewRegion by setup and null until then; _rewardTextView
		/// follows the same rule for its own region.
		/// </summary>
		RegionalTextView _conditionTextView;

		[SerializeField]
		UnityEngine.UI.Text _rewardTitleText;

		[SerializeField]
		GameObject _rewardTextViewRegion;
		RegionalTextView _rewardTextView;

		public static string prefabPath {get {return "Prefabs/Scene/MainGame/Menu/Achievement/DetailView"; }}

		public static DetailView create(GameObject parent)
		{
			return DetailView.loadPrefabFromResources<DetailView>(prefabPath, parent);
		}

		public DetailView setup(Achievements.Status achievementStatus)
		{
			_conditionTitleText.text = "達成条件";
			_conditionTextView = RegionalTextView.create(_conditionTextViewRegion).setText(achievementStatus.達成条件テキスト);
			
			_rewardTitleText.text = "報酬";
			_rewardTextView = RegionalTextView.create(_rewardTextViewRegion).setText(achievementStatus.報酬テキスト);
			return this;
		}
	}
}
