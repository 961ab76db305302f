/*
 * Checks the stored maintenance message. A non-empty mmsg shows the maintenance dialog and leaves
 * the component running forever. An empty one destroys the component.
 */
using System.Collections;
using System.Collections.Generic;
using briteren.framework;
using UnityEngine;


namespace app.scene.title.request
{
    public class MaintenanceCheck : app.util.Behaviour
    {
        public MaintenanceCheck start()
        {
            StartCoroutine(メンテナンス確認());
            return this;
        }

        private IEnumerator メンテナンス確認()
        {
            Debug.Log("メンテナンス確認");
            string mmsg = app.data.DataInterface.setting.pabase.mmsg;
            if (!string.IsNullOrEmpty(mmsg))
            {
                Debug.Log("メンテナンス中");
                メンテナンスダイアログ.create().setup();
                // This yields forever, so the component is never destroyed during maintenance.
                while (true)
                    yield return null;
            }
            else
            {
                Debug.Log("メンテナンス無し");
                Destroy(this);
            }
        }

    }
}
