/*
 * Gates on the app terms agreement flag. If the flag is already set, the component destroys itself
 * at once. Otherwise it shows the terms dialog, polls the flag every frame, and destroys itself
 * once the flag is set.
 */
using System.Collections;
using app.scene.termsOfUse;
using app.ui.dialog;
using briteren.framework;
using briteren.framework.request;
using UniRx;
using UnityEngine;

namespace app.scene.title.request
{
    public class AgreementCheck : app.util.Behaviour
    {
        public AgreementCheck start()
        {
            if (LocalSaveManager.cache.flags.アプリ利用規約同意フラグ)
                Destroy(this);
            else
                StartCoroutine(実行());
            return this;
        }

        public IEnumerator 実行()
        {
            利用規約同意ダイアログ.create().setup();
            while (!LocalSaveManager.cache.flags.アプリ利用規約同意フラグ)
            {
                yield return null;
            }
            Destroy(this);
        }
    }
}
