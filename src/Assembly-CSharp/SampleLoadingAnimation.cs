/*
 * A spinner that is loaded from a Resources prefab and rotated in steps for as long as it exists.
 */
using app.util;
using System.Collections;
using System.Collections.Generic;
using UI;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

	public class LoadingAnimation : app.util.Behaviour
	{
		[SerializeField] Image _image;
		public static string prefabPath = "Prefabs/Ui/Parts/LoadingAnimation";
		public static LoadingAnimation create(GameObject parent)
		{
			return briteren.framework.util.BehaviourEx.loadPrefabFromResources<LoadingAnimation>(prefabPath,parent);
		}

		/// <summary>
		/// Each 0.2 second wait is followed by a 20 degree clockwise turn of the image about the
		/// view axis. The loop never ends on its own.
		/// </summary>
		IEnumerator Start(){
			while (true) 
			{
				yield return wait(0.2f);
				_image.transform.localRotation *= Quaternion.AngleAxis(20f,new Vector3(0,0,-1));
				yield return null;
			}
		}

	}
