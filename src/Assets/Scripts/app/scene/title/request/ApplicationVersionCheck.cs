/*
 * Compares the app's built-in version with the server's pabase.ver. If the server is newer it
 * shows the update dialog and keeps the component alive. Otherwise it destroys the component.
 */
using System.Collections;
using System.Collections.Generic;
using app.data;
using app.scene.title.request;
using briteren.framework;
using UnityEngine;

namespace app.scene.title.request
{
    public class ApplicationVersionCheck : app.util.Behaviour
    {
        public ApplicationVersionCheck start()
        {
            StartCoroutine(バージョン確認());
            return this;
        }

        public IEnumerator バージョン確認()
        {
            string version = app.data.DataInterface.setting.pabase.ver;
            // System.Version compares each part as a number, so "1.2.0" is less than "1.10.0". A
            // malformed string makes the constructor throw.
            bool updated = new System.Version(Define.version) < new System.Version(version);
            if (updated)
            {
                Debug.Log("アプリ更新有り");
                アプリ更新ダイアログ.create().setup();
            }
            else
            {
                Debug.Log("アプリ更新無し");
                Destroy(this);
            }
            yield return null;
        }
    }
}
