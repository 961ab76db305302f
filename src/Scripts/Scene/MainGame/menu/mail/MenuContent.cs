/*
 * Builds the mail list inside the mail menu. At most MaxListViewItem rows are created from the
 * sorted mail collection. It also loads a hidden empty-list message, and warns with a dialog when
 * the mail count reaches the limit. Unity's Update shows that message once no mail is left.
 */
using app.data;
using app.ui.dialog;
using app.ui.parts.listView;
using briteren.framework.util;
using UnityEngine;

namespace app.scene.maingame.menu.mail
{
    public class MenuContent : app.scene.maingame.menu.MenuContent
    {
        [SerializeField] GameObject _listViewAnchor;

        public static int MaxListViewItem = 100; 

        public static string prefabPath { get { return "Prefabs/Scene/MainGame/Menu/Mail/MenuContent"; } }

        public static MenuContent create(GameObject parent)
        {
            return BehaviourEx.loadPrefabFromResources<MenuContent>(prefabPath, parent);
        }

        GameObject _emptyMessage;

        public MenuContent setup(Menu menu)
        {
            var listView = ListView.create(_listViewAnchor);

            var mails = DataInterface.mails.Value.sort();
            if (mails.Count != 0)
            {
                // Keeps the tail of the sorted list: with 130 mails, removeCount is 30 and the
                // rows come from indices 30 to 129.
                var createItemCount = Mathf.Min(mails.Count, MaxListViewItem);
                var removeCount = mails.Count - createItemCount;
                var mailList = mails.GetRange(removeCount, createItemCount);
                foreach (var mail in mailList)
                {
                    var item = ListViewItem.create(mail, menu, listView.itemRoot);
                    item.SetActive(true);
                }
                listView.setupScrollbarSize();
            }

            {
                // The empty message is created even when mail exists, as a sibling of the list
                // view, and starts hidden.
                var parent = listView.transform.parent.gameObject;
                var path = "Prefabs/Scene/MainGame/Menu/Mail/EmptyMessage";
                _emptyMessage = BehaviourEx.loadPrefabFromResources(path, parent);
                _emptyMessage.SetActive(false);
            }

            // Reaching exactly 100 mails already shows the limit dialog.
            if (mails.Count >= MaxListViewItem)
            {
                メール最大件数超えダイアログ作成();
            }

            return this;
        }

        void Update()
        {
            var mails = DataInterface.mails.Value.sort();
            // Once shown, the message is never hidden again by this code, even if mail comes back.
            if (mails.Count == 0 && !_emptyMessage.gameObject.activeSelf)
            {
                _emptyMessage.gameObject.SetActive(true);
            }
        }

        private Dialog メール最大件数超えダイアログ作成()
        {
            return OKボタン付きダイアログ.create().setup("メール受け取り上限", Messages.GetMessage("メール受け取り上限"), Messages.GetMessage("メール受け取り上限/文言"), () =>
            {
            });
        }
    }
}
