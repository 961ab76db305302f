/*
 * Raises a walking warning request once the player has both moved a threshold distance and let a
 * threshold number of seconds pass, measured from a baseline taken by Init. The Start coroutine
 * polls each frame and keeps the request off while both thresholds are zero. After raising the
 * request it waits until 歩きスマホ警告リクエスト is set to false, whose setter resets the baseline, then
 * starts a new round.
 */
using UnityEngine;
using System.Collections;
using System;
using app.data;
using app.scene.maingame;
using app.scene.maingame.direction;
using app.Galaxy;

public class TextingWhileWalking : MonoBehaviour {
    //trueで歩きスマホ&表示済み
    private static TextingWhileWalking _instance;

    public static TextingWhileWalking instance
    {
        get { return _instance; }
        set { _instance = value; }
    }

    private bool m_AlartWindowReqFlag;

    private double m_EndDistance;

    private void Awake(){
        instance = this;
    }

    private DateTime m_EndTime;

    public bool 歩きスマホ警告リクエスト
    {
        get
        {
            return m_AlartWindowReqFlag;
        }
        set
        {
            if (value == false)
            {
                this.Init();
            }
            m_AlartWindowReqFlag = value;
        }
    }

    private IEnumerator Start() {
        m_AlartWindowReqFlag = false;
        while (true) {
            if (DataInterface.歩きスマホに注意ダイアログ表示距離閾値 == 0 && DataInterface.歩きスマホに注意ダイアログ表示時間閾値 == 0)
            {
                m_AlartWindowReqFlag = false;
                yield return null;
                continue;
            }

            this.Init();

            var todaysActivityInfo = DataInterface.todaysActivityInfo.Value;
            // Waits while either target is unmet. Example: a distance of 1200 with a threshold of
            // 500 gives a target of 1700.
            while (m_EndDistance > todaysActivityInfo.movingDistance || m_EndTime > briteren.network.Framework.clientTime) {                
                yield return null;
            }
                        
            m_AlartWindowReqFlag = true;

            while (m_AlartWindowReqFlag) {
                yield return null;
            }
        }
    }    
    void Init() {
        var todaysActivityInfo = DataInterface.todaysActivityInfo.Value;
        m_EndDistance = todaysActivityInfo.movingDistance + DataInterface.歩きスマホに注意ダイアログ表示距離閾値;
        m_EndTime = briteren.network.Framework.clientTime;
        m_EndTime = m_EndTime.AddSeconds(DataInterface.歩きスマホに注意ダイアログ表示時間閾値);
    }
}
