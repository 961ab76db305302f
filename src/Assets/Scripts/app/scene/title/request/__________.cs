/*
 * An update-notice dialog with an OK button. OK opens the store URL from Define, or pabase.surl
 * instead when that value is non-empty.
 */
using app.ui.dialog;
using briteren.framework;
using UnityEngine;

namespace app.scene.title.request
{

    public class アプリ更新ダイアログ : OKボタン付きダイアログ
    {
        public static アプリ更新ダイアログ create()
        {
            return Dialog.create<アプリ更新ダイアログ>();
        }

        public アプリ更新ダイアログ setup()
        {
            setup("新規バージョンダウンロード", Messages.GetMessage("新規バージョンダウンロード"), Messages.GetMessage("新規バージョンダウンロード/文言"), delegate
            {
                string url = Define.storeUrl;
                if (!string.IsNullOrEmpty(app.data.DataInterface.setting.pabase.surl))
                    url = app.data.DataInterface.setting.pabase.surl;
                Framework.OpenURL(url, false);
            }, null, false);
            return this;
        }
    }

}
