/*
 * Builds a monster thumbnail from a prefab and fills it from a Data snapshot. Data.create turns a
 * player leader record into display strings, using "最大" in place of a number once a value reaches
 * the card's master-data limit. setup stores that Data, starts an async cached download of the
 * thumbnail sprite, and then calls setupDetail. setupDetail toggles the level, plus and awakening
 * widgets, and can start a coroutine that swaps the plus text and the awakening panel every two
 * seconds.
 */
using System.Collections;
using System.Linq;
using briteren.framework.resource;
using briteren.framework.tween.core;
using briteren.framework.util;
using UniRx;
using UnityEngine;
using UnityEngine.UI;
using app.data;

namespace app.scene.maingame.common
{
	public class MonsterThumbnail : Scene.Object
	{
		public static string prefabPath = "Prefabs/Scene/MainGame/Common/MonsterThumbnail";

		[SerializeField]
		public Image _monsterImage;

		[SerializeField]
		public GameObject _attributeFrame;

		[SerializeField]
		public GameObject _subAttributeFrame;

		[SerializeField]
		public GameObject _backAnimation;

		[SerializeField]
		public Text _levelText;

		[SerializeField]
		public Text _plusText;

		[SerializeField]
		public GameObject _覚醒パネル;

		[SerializeField]
		public GameObject _覚醒スキル;

		[SerializeField]
		private Text _覚醒スキルテキスト;

		[SerializeField]
		private Image _覚醒スキル星;

		[SerializeField]
		public GameObject _潜在覚醒スキル;

		[SerializeField]
		private Text _潜在覚醒スキルテキスト;

		[SerializeField]
		private Image _潜在覚醒スキル星;

		//---フィールド-------------------------------------------------------------------------------------------------

		private Data _data;

		private bool _detail;

		public string level
		{
			set
			{
				_levelText.text = "Lv." + value;
				// Only the "最大" level gets the custom text color; any other value leaves the color
				// as it was.
				if (value == "最大")
				{
					_levelText.color = new Color(
						0xfa / 256.0f, 
						0xfe / 256.0f, 
						0x8d / 256.0f);
				}
			}
		}

		public string plus
		{
			set
			{
				//っポチャリンとの都合で、"+0"だとパディング調整が入るので"0"は空表示にする。
				if (value == "0")
					_plusText.text = string.Empty;
				else
					_plusText.text = "+" + value;
			}
		}

		//---メソッド---------------------------------------------------------------------------------------------------

		public static MonsterThumbnail create(GameObject parent)
		{
			return BehaviourEx.loadPrefabFromResources<MonsterThumbnail>(prefabPath, parent);
		}

		/// <summary>
		/// Loads the prefab under the parent and then runs setup, so the caller gets a thumbnail
		/// that is already filled in.
		/// </summary>
		public static MonsterThumbnail createAndSetup(GameObject parnet, Data data, bool detail)
		{
			var result = create(parnet);
			result.setup(data, detail);
			return result;
		}

		public void setup(Data data, bool detail)
		{
			Debug.Assert(data != null);

			this._data = data;

			// Id 0 means "no card". It hides the parent object rather than this thumbnail, and it
			// returns before _detail is set or any download starts.
			if (data.monsterId == 0)
			{
				//カードなし
				gameObject.transform.parent.gameObject.SetActive(false);
				return;
			}

			_detail = detail;

			//サムネイル画像
			var imageName = "m" + string.Format("{0:D4}", data.monsterId) + ".png";

			カードサムネイル画像のセットアップ(imageName);

			//詳細表示
			setupDetail(data, detail);
		}

		private void カードサムネイル画像のセットアップ(string imageName)
		{
			var downloader = new Downloader
				{
					url = App.cardThumnailImageServer + imageName,
					header = app.web.api.ApiCrypto.defaltHeaders,
				};

			// The same file name is used as the cache key under the thumbnail folder. A success
			// with a null sprite leaves the prefab's image unchanged, and a failure hides the
			// image object.
			DownloadCache.loadSpriteFromCacheOrDownload(
				downloader,
				App.cardThumnailCachePath + "thumbnail/" + imageName,
				sprite =>
				{
					if (sprite != null)
					{
						_monsterImage.sprite = sprite;
					}
				},
				exception =>
				{
					//カード画像が無いのでサムネイル非表示
					_monsterImage.gameObject.SetActive(false);
				}
				);
		}

		public void setupDetail(Data data, bool detail)
		{
			// In non-detail mode the level, plus and awakening widgets are all hidden and no blink
			// coroutine starts.
			if (!detail)
			{
				_levelText.gameObject.SetActive(false);
				_plusText.gameObject.SetActive(false);
				_覚醒パネル.gameObject.SetActive(false);
				return;
			}

			level = data.level;
			plus = data.plus;

			//プラスが無いときは無表示
			if (data.plus == "0")
				_plusText.gameObject.SetActive(false);

			//覚醒スキル持ち
			if (data.覚醒スキル持ち)
			{
				_覚醒スキル.SetActive(true);

				// A maxed awakening value shows the star icon instead of the number text. The
				// latent block below follows the same pattern.
				if (data.覚醒スキル値 == "最大")
				{
					_覚醒スキル星.gameObject.SetActive(true);
					_覚醒スキルテキスト.gameObject.SetActive(false);
				}
				else
				{
					_覚醒スキル星.gameObject.SetActive(false);
					_覚醒スキルテキスト.gameObject.SetActive(true);
					_覚醒スキルテキスト.text = data.覚醒スキル値;
				}
			}
			else
			{
				_覚醒スキル.SetActive(false);
			}

			//潜在覚醒スキル持ち
			if (data.潜在覚醒スキル持ち)
			{
				_潜在覚醒スキル.SetActive(true);

				if (data.潜在覚醒スキル値 == "最大")
				{
					_潜在覚醒スキル星.gameObject.SetActive(true);
					_潜在覚醒スキルテキスト.gameObject.SetActive(false);
				}
				else
				{
					_潜在覚醒スキル星.gameObject.SetActive(false);
					_潜在覚醒スキルテキスト.gameObject.SetActive(true);
					_潜在覚醒スキルテキスト.text = data.潜在覚醒スキル値;
				}
			}
			else
			{
				_潜在覚醒スキル.SetActive(false);
			}

			//覚醒持ち
			if (!data.覚醒持ち)
			{
				_覚醒パネル.SetActive(false);
			}
			
			//プラスと覚醒の点滅の設定
			var 覚醒とプラス表示 = _data.覚醒持ち && _data.plus != "0";
			// With both awakening and a non-zero plus, the two share one slot by blinking.
			// Otherwise only the one that applies is shown.
			if (覚醒とプラス表示)
			{
				StartCoroutine(blinkAnimation());
			}
			else if (_data.覚醒持ち)
			{
				_plusText.gameObject.SetActive(false);
				_覚醒パネル.SetActive(true);
			}
			else
			{
				_plusText.gameObject.SetActive(true);
				_覚醒パネル.SetActive(false);
			}
		}


		/// <summary>
		/// Alternates the plus text and the awakening panel, two seconds each, for as long as the
		/// coroutine runs on this behaviour.
		/// </summary>
		private IEnumerator blinkAnimation()
		{
			while (true)
			{
				_plusText.gameObject.SetActive(true);
				_覚醒パネル.SetActive(false);
				yield return wait(2.0f);
				_plusText.gameObject.SetActive(false);
				_覚醒パネル.SetActive(true);
				yield return wait(2.0f);
			}
		}

		public class Data
		{
			public int monsterId;

			public string level = "0";

			public string plus = "0";

			//覚醒スキルの値 最大の場合は"最大"が入る
			public string 覚醒スキル値 = "0";

			//潜在スキルの値 * スキルの数 最大の場合は"最大"が入る
			public string 潜在覚醒スキル値 = "0";

			/// <summary>
			/// Converts a player leader record into display strings. Numbers become "最大" once they
			/// reach the card's limits.
			/// </summary>
			public static Data create(PlayerLeaderInfo playerLeaderInfo)
			{
				var result = new Data();

				result.monsterId = playerLeaderInfo.id;

				// Looks up the master card by using the monster id as a sequence index. It is null
				// when the id is past the end, and then no "最大" conversion happens.
				var card = app.data.DataInterface.masterData.cards.ElementAtOrDefault(result.monsterId);

				var level = playerLeaderInfo.level;
				result.level = level.ToString();
				result.plus = playerLeaderInfo.plus.ToString();

				if (card != null)
				{
					if (card.levelMax <= level)
					{
						result.level = "最大";
					}
				}

				result.覚醒スキル値 = playerLeaderInfo.覚醒スキル値.ToString();

				// A skill value of 0 stays "0", even if the card's maximum is 0, so 覚醒スキル持ち stays
				// false.
				if (playerLeaderInfo.覚醒スキル値 > 0)
				{
					if (card != null && playerLeaderInfo.覚醒スキル値 >= card.最大覚醒スキル値)
					{
						result.覚醒スキル値 = "最大";
					}
				}

				int value = 潜在覚醒スキル値計算(playerLeaderInfo.潜在覚醒スキル値);

				result.潜在覚醒スキル値 = value.ToString();

				if (card != null && value >= card.最大潜在覚醒値)
				{
					result.潜在覚醒スキル値 = "最大";
				}
				return result;
			}

			/// <summary>
			/// Counts how many of five 5-bit slots in the value are non-zero. Example: 48 sets bits
			/// 4 and 5, both in slot 1, so the result is 1; 48 + 512 also sets bit 9 in slot 2, so
			/// the result is 2.
			/// </summary>
			public static int 潜在覚醒スキル値計算(long value)
			{
				string binaryValue = System.Convert.ToString(value, 2);
				// The zero prefix guarantees the string is long enough for the Substring calls up
				// to index 29. Reversing it then puts bit i at index i.
				binaryValue = "00000000000000000000000000000000000000000000000000000000" + binaryValue;

				var chars = binaryValue.ToCharArray();
				System.Array.Reverse(chars);
				var reverseBinaryValue = new string(chars);

				int slotCount = 0;

				//一番上から詰められている
				string 潜在覚醒スロット = reverseBinaryValue.Substring (4, 5);
				string 潜在覚醒スロット２ = reverseBinaryValue.Substring (9, 5);
				string 潜在覚醒スロット３ = reverseBinaryValue.Substring (14, 5);
				string 潜在覚醒スロット４ = reverseBinaryValue.Substring (19, 5);
				string 潜在覚醒スロット５ = reverseBinaryValue.Substring (24, 5);

				if (潜在覚醒スロット != "00000")
				{
					slotCount++;
				}
				if (潜在覚醒スロット２ != "00000")
				{
					slotCount++;
				}
				if (潜在覚醒スロット３ != "00000")
				{
					slotCount++;
				}
				if (潜在覚醒スロット４ != "00000")
				{
					slotCount++;
				}
				if (潜在覚醒スロット５ != "00000")
				{
					slotCount++;
				}

				return slotCount;
			}
			/// <summary>
			/// True when either kind of awakening is present. A "最大" value also counts, because
			/// only "0" means none.
			/// </summary>
			public bool 覚醒持ち
			{
				get{
					if(覚醒スキル持ち || 潜在覚醒スキル持ち)
					{
						return true;
					}
					return false;
				}
			}
			public bool 覚醒スキル持ち
			{
				get{
					if(覚醒スキル値 != "0")
					{
						return true;
					}
					return false;
				}
			}
			public bool 潜在覚醒スキル持ち
			{
				get{
					if(潜在覚醒スキル値 != "0")
					{
						return true;
					}
					return false;
				}
			}
		}
	}
}
