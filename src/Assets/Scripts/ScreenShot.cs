/*
 * Supplies the screenshot folder path, the Screenshot subfolder of Application.persistentDataPath;
 * Update does nothing.
 */
using UnityEngine;
using LitJson;

public class ScreenShot : MonoBehaviour
{
	public static string PATH_DATA { get { return Application.persistentDataPath; } }
	public static string SAVE_PATH { get { return string.Format("{0}/Screenshot", PATH_DATA); } }

	private void Update()
	{
	}
}
