/*
 * Shows a blinking location-update message while a GPS search is running. Load instantiates the
 * prefab under a parent and activates it. Start sets the localized text, takes its colour, and
 * starts ping-pong alpha tweens on the text and every child image. After that it checks every
 * frame: m_VisibleBase is shown during the search, hidden while the others menu is open, and
 * hidden once the search ends. Pausing the app removes the tweens, and resuming restarts them two
 * frames later.
 */
using UnityEngine;
using System.Collections;
namespace app.scene.maingame.map {
public class LocationSearchingMessage : briteren.framework.util.MonoBehaviourEx {

	public GameObject m_VisibleBase;
	public UnityEngine.UI.Text m_Text;

	/// <summary>
	/// Starts fully transparent and is replaced in Start by the text's own colour; SetTeeen and
	/// DeleteTeeen apply it to the text and images.
	/// </summary>
	private Color textColor = new Color(0, 0, 0, 0);

	public static LocationSearchingMessage Load(GameObject parent)
	{
		GameObject obj = briteren.framework.resource.ResourceManager.Instanciate (app.scene.maingame.Scene.ScenePrefabDirectory + "Map/LocationSearching", parent);
		obj.SetActive(true);
		return obj.GetComponent<LocationSearchingMessage>();
	}

	IEnumerator Start() {

		m_Text.text = Messages.GetMessage("現在地更新中");

		textColor = m_Text.color;
		// One frame passes before the tweens start.
		yield return null;

		SetTeeen();

        while (true)
        {
            while (app.system.location.LocationManager.isSearchingGps)
            {
                // When no menu is open, visibility is left as it already is.
                if (app.scene.maingame.Scene.instance.body.menuManager.currentMenu != null)
                {

                    if (app.scene.maingame.Scene.instance.body.menuManager.currentMenu is app.scene.maingame.menu.others.Menu)
                    {
                        m_VisibleBase.SetActive(false);
                    }
                    else
                    {
                        m_VisibleBase.SetActive(true);
                    }

                }

                yield return null;
            }
            m_VisibleBase.SetActive(false);

            yield return null;
        }
	}

	private void SetTeeen(){
		m_VisibleBase.SetActive(true);
		UnityEngine.UI.Image[] images = this.GetComponentsInChildren<UnityEngine.UI.Image>(true);
		foreach ( UnityEngine.UI.Image image in images ) {

			image.color = textColor;
			// Fades alpha from 1 to 0 over 2 seconds and back again, looping.
			image.gameObject.tweenController().TweenAlpha(1.0f, 0.0f, 2.0f, uTools.EaseType.easeInOutSine, uTools.LoopStyle.PingPong);
			
		}

		m_Text.color = textColor;
		m_Text.gameObject.tweenController().TweenAlpha(1.0f, 0.0f, 2.0f, uTools.EaseType.easeInOutSine, uTools.LoopStyle.PingPong);

	}

	private void DeleteTeeen(){
		UnityEngine.UI.Image[] images = this.GetComponentsInChildren<UnityEngine.UI.Image>(true);
		foreach ( UnityEngine.UI.Image image in images ) {
			
			// Destroying the tween component stops the blink, and the colour is put back to the
			// saved value.
			Destroy(image.gameObject.tweenController ());
			image.color = textColor ;
			
		}
		
		Destroy(m_Text.gameObject.tweenController());
		m_Text.color = textColor ;
	}
	
	
	//アプリがポーズ状態になったり、戻ったりしたときに呼ばれるコールバック
	IEnumerator OnApplicationPause(bool pauseStatus)
	{
		if(pauseStatus)//ポーズ？
		{
			//ポーズになったときにしたい処理を記述
			DeleteTeeen();
		}else{
			// Waits two frames after resuming before the tweens are rebuilt.
			yield return null;
			yield return null;
			
			SetTeeen();
			
			yield return null;
			yield return null;
		}
	}
}
}
