/*
 * Top bar of the main game scene. create loads the prefab under a parent and activates it, and the
 * properties expose the serialized player info, today's activity and drops view parts. setup only
 * returns the header.
 */
using UnityEngine;
using System;
using UnityEngine.UI;
using UniRx;

namespace app.scene.maingame.header
{
	public class Header : Scene.Object 
	{
		[SerializeField]
		PlayerInfomation _playerInfomation = null;

		[SerializeField]
		TodaysActivity _todaysActivity = null;

		[SerializeField]
		DropsView _dropsView = null;

		public static string prefabPath 
		{
			get	{ return "Prefabs/Scene/MainGame/Header/Header";}
		}
		public static Header create(GameObject parent)
		{
			var _object = Header.loadPrefabFromResources<Header>(prefabPath, parent);
			_object.SetActive(true);
			return _object;
		}

		public PlayerInfomation playerInfomation { get { return _playerInfomation; } }

		/// <summary>
		/// Asserts that the part was assigned in the prefab; playerInfomation returns its field
		/// with no such check.
		/// </summary>
		public TodaysActivity TodaysActivity { get { Debug.Assert(_todaysActivity != null); return _todaysActivity; } }

		public DropsView dropsView { get { Debug.Assert(_dropsView != null); return _dropsView; } }

		public Header setup()
		{
			return this;
		}
	}
}
