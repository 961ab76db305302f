/*
 * One labeled on/off row in the option dialog, backed by a SlideToggle. setup writes the label,
 * sets the toggle's initial value and only then attaches the change callback.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using ExitGames.Client.Photon.Chat;
using briteren.framework.util;

namespace app.scene.maingame.menu.others.option
{
	public class OptionItem : Scene.Object
	{
		//==============================================================
		// Serialize field
		//==============================================================
		[SerializeField] Text _itemName;
		[SerializeField] SlideToggle _slideToggle;

		public static string prefabPath
		{
			get{return "Prefabs/Scene/MainGame/Menu/Others/Option/OptionItem";}
		}

		string itemName
		{
			set
			{
				Debug.Assert(_itemName != null);
				_itemName.text = value;
			}
		}

		public static OptionItem create(GameObject parent)
		{
			OptionItem instance = CoroutineBehaviour.loadPrefabFromResources<OptionItem>(parent, prefabPath);
			instance.gameObject.SetActive(true);
			return instance;		
		}

		public void setup(string name, bool initValue, System.Action<bool> onChangeValue)
		{
			itemName = name;
			// The value is set before onChangeValue is attached, so setting the initial value
			// cannot reach this callback.
			setupValue(initValue);
			_slideToggle.onChangeValue = onChangeValue;
		}

		public OptionItem setupValue(bool value)
		{
			_slideToggle.value = value;
			return this;
		}
	}
}
