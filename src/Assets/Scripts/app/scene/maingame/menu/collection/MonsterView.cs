/*
 * Shows one monster icon in the collection, with the sprite loaded asynchronously through
 * MonsterAtlasManager. The count overload greys out unowned monsters and adds a count badge for
 * duplicates and a rarity animation for owned ones, then delegates to the basic setup. When
 * detailOnTap survives, the button is enabled once the sprite arrives, and tapping opens a dialog
 * holding a MonsterDetailView.
 */
using System;
using app.data;
using app.scene.maingame.common;
using app.sound;
using app.ui.dialog;
using briteren.framework;
using briteren.framework.util;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

namespace app.scene.maingame.menu.collection
{
	public class MonsterView : Scene.Object
	{
		[SerializeField]
		private Image _image;

		[SerializeField]
		private Button _button;

		private Monster _monster;

		private int _monsterCount;

		[SerializeField]
		private GameObject _counterViewAnchor;

		public static string prefabPath => "Prefabs/Scene/MainGame/Menu/Collection/MonsterView";

		public static MonsterView create(GameObject parent)
		{
			return BehaviourEx.loadPrefabFromResources<MonsterView>(prefabPath, parent);
		}

		public MonsterView setup(Monster monster, bool detailOnTap = false)
		{
			_monster = monster;
			// The button stays disabled until the image callback enables it.
			_button.enabled = false;
			setupImage(_monster.モンスターID, detailOnTap);
			return this;
		}

		public MonsterView setup(Monster monster, int count, bool detailOnTap)
		{
			// A count of 0 dims the icon to half brightness and forces detailOnTap off; a count of
			// 1 shows no badge.
			bool isUnowned = count == 0;
			if (isUnowned)
			{
				_image.color = new Color(0.5f, 0.5f, 0.5f);
				detailOnTap = false;
			}
			else
			{
				_image.color = new Color(1f, 1f, 1f);
				if (count >= 2)
				{
					int? maximum = MonsterCollection.possessionMax;
					CountView countView = CountView.create(_counterViewAnchor).setup(count, maximum, false);
					countView.setupPrefix("×");
				}
			}
			setup(monster, detailOnTap);
			_monsterCount = count;
			if (!isUnowned && RarityAnimation.isNeed(monster.レアリティ))
			{
				RarityAnimation.create(_image.gameObject).setup(monster.レアリティ, isUnowned);
			}
			return this;
		}

		private void setupImage(int monsterId, bool detailOnTap)
		{
			MonsterAtlasManager.get(monsterId, delegate(Sprite sprite)
			{
				// Unity's overloaded null check catches views destroyed before the download
				// completes.
				if (this == null) return;
				_image.sprite = sprite;
				if (detailOnTap)
				{
					_button.enabled = true;
					_button.OnClickAsObservable().Subscribe(delegate
					{
						選択時処理();
					}).AddTo(base.gameObject);
				}
			}, delegate
			{
				Debug.LogError("画像のセットアップ失敗");
			});
		}

		private void 選択時処理()
		{
			Debug.Log("選択時処理");
			Managers.soundManager.requestPlay(SoundResourcesList.Type.決定);
			モンスター詳細ダイアログ作成(_monster, _monsterCount);
		}

		/// <summary>
		/// The dialog's frame content is built by MonsterDetailView with the stored monster and
		/// count; the OK callback does nothing.
		/// </summary>
		private Dialog モンスター詳細ダイアログ作成(Monster monster, int monsterCount)
		{
			return app.ui.dialog.OKボタン付きダイアログ.create().setup("モンスター詳細ダイアログ", null, delegate(app.ui.dialog.parts.Frame d)
			{
				d.setupContent(delegate(GameObject anchor)
				{
					return MonsterDetailView.create(anchor).setup(monster, monsterCount);
				});
			}, delegate
			{
			});
		}
	}
}
