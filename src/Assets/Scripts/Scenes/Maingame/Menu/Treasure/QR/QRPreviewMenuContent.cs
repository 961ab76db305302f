/*
 * Fills the menu's list with the player's acquired codes. setup creates a ListView. For guests it
 * only shows the empty message. For other accounts it starts a coroutine that calls 取得コード一覧取得 and
 * adds one ListViewItem for each returned code that matches an award master entry. Each frame,
 * Update calls checkActivity on the items created so far.
 */
using UnityEngine;
using System.Collections;
using briteren.framework.scene;
using briteren.framework.request;
using briteren.framework.util;
using System.Linq;
using System.Collections.Generic;
using System.Linq.Expressions;
using UniRx;
using app.web.api;
using app.util;
using app.sound;
using app.ui.parts.listView;

namespace app.scene.maingame.menu.treasure.qr
{
    public class MenuContent : app.scene.maingame.menu.MenuContent
    {
        [SerializeField]
        private GameObject _listViewAnchor;
        private ListView _listView;
        [SerializeField]
        private GameObject _emptyMessage;
        private List<ListViewItem> _listViewItems = new List<ListViewItem>();

        public static string prefabPath { 
            get { 
                return "Prefabs/Scene/MainGame/Menu/Treasure/QR/MenuContent"; 
            }
        }

        public static MenuContent create(GameObject parent) {
            return BehaviourEx.loadPrefabFromResources<MenuContent>(prefabPath, parent);
        }

        public MenuContent setup() {
            _listView = ListView.create(_listViewAnchor);
            _listView.gameObject.SetActive(true);
            // Guest accounts get the empty message and no API call, so the list stays empty.
            if (app.data.DataInterface.account.isGuestAccount()) {
                _emptyMessage.SetActive(true);
                return this;
            }

			// This needs a Menu ancestor. A WaitForComplete component on it runs prepare(), and
			// the menu's input locks are taken against that request.
			var menu = getComponentForParentDirection<Menu>();
            var request = menu.gameObject
                .AddComponent<WaitForComplete>()
                .setup(prepare());
			menu.inputBlocking.locks.get(request);
            return this;
        }

        private IEnumerator prepare() {
            var awards = app.data.DataInterface.masterData.treasureAwardMaster;
            var api = ApiCatalog.取得コード一覧取得();
            api.AsObservable().Subscribe(
                response => {
                    foreach (var px_code in response.px_codes) {
                        try {
                            // ToList()[0] throws when no award with event type 3 matches the stamp
                            // type, and the catch below skips that code. If several awards match,
                            // only the first is used.
                            var award = awards
                                .Where(a => a.eventType == 3)
                                .Where(a => a.taid == px_code.スタンプタイプ)
                                .ToList()[0];

                            var data = new ListViewItem.Data() {
                                スタンプタイプ = px_code.スタンプタイプ,
                                取得日時 = px_code.取得日時,
                                使用期限日時 = px_code.使用期限日時,
                                報酬名 = award.name,
                                報酬画像パス = award.iconImagePath,
                                報酬 = award,
                            };

                            var listviewitem = ListViewItem.create(_listView.itemRoot)
                                .setup(data);
                            _listViewItems.Add(listviewitem);
                        } catch {
                            Debug.Log("QR Award not found in master");
                        }
                    }
                    // This tests the response count, not the items added, so the message shows
                    // only when the server returned no codes at all.
                    if (response.px_codes.Count == 0) {
                        _emptyMessage.SetActive(true);
                    }
                },
                error => {
                    App.apiManager.onError(error);
                }
            ).AddTo(gameObject);
            yield return wait(api);
        }

        /// <summary>
        /// Plays the 決定 sound and requests a change to this same Menu type.
        /// </summary>
        private void リスト変更時処理() {
            briteren.framework.Managers.soundManager.requestPlay(SoundResourcesList.Type.決定, null);
            Scene.Object.scene.menuManager.requestChangeMenu<Menu>();
        }

        /// <summary>
        /// Items exist only after the response handler has run, so the loop does nothing until
        /// then.
        /// </summary>
        public void Update() {
            foreach (var item in _listViewItems) {
                item.checkActivity();
            }
        }
    }
}
