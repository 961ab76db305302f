/*
 * Shows a blinking notice on the map while drop points exist. Load creates and activates it. Its
 * Start coroutine runs for the object's whole life. It shows the notice only when no GPS search is
 * running, the radar is not at its large scale, at least one drop point exists and the current
 * menu is the map menu.
 */
using UnityEngine;
using System.Collections;
using briteren.framework.resource;
using app.scene.maingame;

/// <summary>
/// ドロップ周知用クラス
/// </summary>
public class DropApprAnnouncement : briteren.framework.util.MonoBehaviourEx
{
    public GameObject m_VisibleBase;
    public UnityEngine.UI.Text m_Text;
    public UnityEngine.UI.Image m_Image;

    float m_Param = 0;

    public static DropApprAnnouncement Load(GameObject parent)
	{
		DropApprAnnouncement obj = ResourceManager.Instanciate<DropApprAnnouncement>(Scene.ScenePrefabDirectory + "Map/DropApprAnnouncement", parent);
        obj.SetActive(true);

        return obj;
	}

    // Use this for initialization
    IEnumerator Start()
    {
        while (true)
        {
            while (!app.LocationManager.isSearchingGps
            && Rader.instance.raderScale.type != RaderScale.TYPE_LARGE
            && app.data.DataInterface.search.dropPoints.Count > 0)
            {
                m_Param += Time.deltaTime;
                // m_Param cycles through a 2-second period. For example, 1.9 plus a 0.2 s frame
                // gives 2.1, which wraps to 0.1.
                if (m_Param > 2)
                {
                    m_Param -= 2;
                }

                //エフェクト消去
                if (Scene.instance.body.menuManager.currentMenu != null)
                {
                    // If there is no current menu, the base keeps whatever visibility it had last.
                    if (Scene.instance.body.menuManager.currentMenu is app.scene.maingame.menu.map.Menu)
                    {
                        m_VisibleBase.SetActive(true);
                    }
                    else
                    {
                        m_VisibleBase.SetActive(false);
                        m_Param = 0;
                    }
                }


                // The text and image are hidden for the first 0.5 s of each 2-second cycle and
                // shown for the remaining 1.5 s, which makes the notice blink.
                if (m_Param >= 0.5f && m_Param <= 2f)
                {
                    m_Image.enabled = true;
                    m_Text.enabled = true;

                }
                else
                {
                    m_Image.enabled = false;
                    m_Text.enabled = false;

                }

                yield return null;
            }

            // 非表示
            m_VisibleBase.SetActive(false);
            m_Param = 0;

            yield return null;
        }   
    }
}
