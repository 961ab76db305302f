/*
 * Shows a player's attribute drop, either as a plain drop icon or, when a crown applies, as a
 * crown image with a crown-style drop and a number. Attribute ids 1–3 map to red, blue and green
 * sprites, and any other id asserts and yields null. The crown values double as count thresholds:
 * calculateCrownType picks the highest threshold reached, and calculateCrownNumber is the
 * remainder above it.
 */
using briteren.framework.core;
using briteren.framework.util;
using UnityEngine;
using UnityEngine.UI;

namespace app.scene.maingame.common
{
	public class PlayerAttribute : Scene.Object
	{
		public static string prefabPath = "Prefabs/Scene/MainGame/Common/PlayerAttribute";

		[SerializeField]
		private Image _crownImage;

		[SerializeField]
		private Image _crownAttributeDropImage;

		[SerializeField]
		private Text _crownNumberText;

		[SerializeField]
		private Image _attributeDropImage;

		//---サブタイプ----------------------------------------------
		public enum CrownType
		{
			None = 0,

			Bronze = 1,

			Silver = 10,

			Gold = 30
		}

		public enum AttributeType
		{
			Red = 1,

			Blue = 2,

			Green = 3
		}

		//---

		public static PlayerAttribute create(GameObject parent)
		{
			return BehaviourEx.loadPrefabFromResources<PlayerAttribute>(prefabPath, parent);
		}

		public void setup(int attribute, int crownCount)
		{
			// Attribute -1 shows only the plain drop image, without assigning it a sprite.
			if (attribute == -1)
			{
				_crownImage.gameObject.SetActive(false);
				_crownAttributeDropImage.gameObject.SetActive(false);
				_attributeDropImage.gameObject.SetActive(true);
				return;
			}

			var crownType = CrownType.None;
            if (crownType == CrownType.None)
            {
                _crownImage.gameObject.SetActive(false);
                _crownAttributeDropImage.gameObject.SetActive(false);
                _attributeDropImage.gameObject.SetActive(true);
                _attributeDropImage.sprite = attributeSprite(attribute);
            } 
			else
			{
				_crownAttributeDropImage.gameObject.SetActive(false);
				_crownImage.gameObject.SetActive(true);
				_crownAttributeDropImage.gameObject.SetActive(true);

				_crownImage.sprite = crownSprite(crownType);
				_attributeDropImage.sprite = crownAttributeSprite(attribute);

				// Example: 35 crowns gives Gold with 5 left over; 10 gives Silver with 0, which
				// hides the number.
				var number = calculateCrownNumber(crownCount);
				if (number == 0)
				{
					//っポチャリンとの都合で、"0"はパディング調整が入るので空表示にする。
					_crownNumberText.gameObject.SetActive(false);
				}
				else
				{
					//っポチャリンとの都合で、0より大きい場合は"+"または"−"が追加されるので、
					//絶対値だけ表示してやる。
					_crownNumberText.text = number.ToString();
				}
			}
		}

		public Sprite attributeSprite(int attribute)
		{
			switch (attribute)
			{
				case (int)AttributeType.Red:
					return uGUIHelper.GetSprite("Atlas_menu", "drop_red_s_");

                case (int)AttributeType.Blue:
					return uGUIHelper.GetSprite("Atlas_menu", "drop_blue_s_");

                case (int)AttributeType.Green:
					return uGUIHelper.GetSprite("Atlas_menu", "drop_green_s_");

				default:
					Debug.Assert(false);
					return null;
			}
		}

		public Sprite crownSprite(CrownType crownType)
		{
			switch (crownType)
			{
				case CrownType.None:
					Debug.Assert(false);
					return null;

				case CrownType.Bronze:
					return uGUIHelper.GetSprite("Atlas_menu", "crown_bronze_");

				case CrownType.Silver:
					return uGUIHelper.GetSprite("Atlas_menu", "crown_silver_");

				case CrownType.Gold:
					return uGUIHelper.GetSprite("Atlas_menu", "crown_gold_");

				default:
					Debug.Assert(false);
					return null;
			}
		}

		public Sprite crownAttributeSprite(int attribute)
		{
			switch (attribute)
			{
				case (int)AttributeType.Red:
					return uGUIHelper.GetSprite("Atlas_menu", "crown_drop_red_");

                case (int)AttributeType.Blue:
					return uGUIHelper.GetSprite("Atlas_menu", "crown_drop_blue_");

                case (int)AttributeType.Green:
					return uGUIHelper.GetSprite("Atlas_menu", "crown_drop_green_");

				default:
					Debug.Assert(false);
					return null;
			}
		}

		/// <summary>
		/// Thresholds of 30, 10 and 1 give Gold, Silver and Bronze. Example: 15 gives Silver, and 0
		/// or a negative count gives None.
		/// </summary>
		private CrownType calculateCrownType(int crownCount)
		{
			if (crownCount >= (int)CrownType.Gold) return CrownType.Gold;
			if ((int)CrownType.Gold > crownCount && crownCount >= (int)CrownType.Silver) return CrownType.Silver;
			if ((int)CrownType.Silver > crownCount && crownCount >= (int)CrownType.Bronze) return CrownType.Bronze;
			return CrownType.None;
		}

		/// <summary>
		/// Subtracts the threshold that was reached, so 12 becomes 2 and 7 becomes 6 with Bronze
		/// (1).
		/// </summary>
		private int calculateCrownNumber(int crownCount)
		{
			var crownType = calculateCrownType(crownCount);
			return crownCount - (int)crownType;
		}
	}
}
