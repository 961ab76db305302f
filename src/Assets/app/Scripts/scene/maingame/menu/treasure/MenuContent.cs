/*
 * Fills the treasure menu with a button that opens the QR code list, and a list view with one row
 * per award that was displayable when setup ran. Each frame, Update asks every row to recheck its
 * award, so rows hide or reappear as awards change. Awards that were not displayable at setup get
 * no row until the content is rebuilt.
 */
namespace app.scene.maingame.menu.treasure
{
	using UnityEngine;
	using System.Collections.Generic;
	using System.Linq;
	using UnityEngine.UI; 
	using UniRx;

	using app.sound;
	using app.data.treasure;
	using app.data.treasure.award;

	using briteren.framework;
	using briteren.framework.util;
    using app.ui.parts.listView;
    using app.data;

    /*
     * トレジャーのメニュー内容
     */
    public class MenuContent : menu.MenuContent
	{
        [SerializeField]
        private Button _showQrCodeTreasureButton;

        [SerializeField]
        private Text _showQrCodeTreasureButtonText;

        [SerializeField]
        private GameObject _listViewAnchor;

        private ListView _listView;

        /*
         * プレハブパス
         */
        public static string prefabPath
        {
            get
            {
                return "Prefabs/Scene/MainGame/Menu/Treasure/MenuContent";
            }
        }

        /*
         * プレハブからインスタンスを生成する
         */
        public static MenuContent create(GameObject parent)
		{
			return loadPrefabFromResources<MenuContent>(prefabPath, parent);
		}

		/*
		 * コンテンツ組み立て
		 */
		public MenuContent setup()
        {
            // The click handler plays the decision sound and requests a change to qr.Menu. The
            // subscription lives as long as this GameObject.
            this._showQrCodeTreasureButtonText.text = "取得コード一覧";
            this._showQrCodeTreasureButton.gameObject.SetActive(true);

            this._showQrCodeTreasureButton.OnClickAsObservable()
                .Subscribe(_ =>
                {
                    Managers.soundManager.requestPlay(SoundResourcesList.Type.決定, null);
                    scene.menuManager.requestChangeMenu<qr.Menu>();
                })
                .AddTo(this.gameObject);

            setupListView();
			
			return this;
		}

        /*
         * リストビューアイテム
         */
        private List<ListViewItem> _listViewItems = new List<ListViewItem> ();

        /*
         * リストビューのセットアップ
         */
        private void setupListView()
        {
            // A new ListView is created under the anchor on each call. The row list is cleared so
            // that Update only touches rows of this view.
            var listView = ListView.create(_listViewAnchor);
            listView.gameObject.SetActive(true);

            _listViewItems.Clear();

            // Awards are filtered by isDisplay once, here. Later changes are handled by the rows
            // themselves.
            var items = DataInterface.treasureAwardManger.awards()
                .Where(award => award.isDisplay);
            foreach (Award award in items)
            {
                var item = ListViewItem.create(listView.itemRoot)
                .setup(award);
                _listViewItems.Add(item);
            }

            // Scrollbar sizing runs after all rows are added, so it sees the full list.
            listView.setupScrollbarSize();

            this._listView = listView;
        }

        /*
         * リスト変更時処理
         */
        private void リスト変更時処理()
        {
            // Plays the decision sound and requests a change to this treasure Menu.
            Managers.soundManager.requestPlay(SoundResourcesList.Type.決定, null);
            scene.menuManager.requestChangeMenu<Menu>();
        }

        /*
         * 毎フレーム更新
         */
        public void Update()
        {
            // 情報の有効状態を評価して、表示/非表示を切り替える。
            foreach (var item in _listViewItems)
            {
                // With no rows this loop does nothing. Each row changes its active state only when
                // its award's state differs.
                item.checkActivity();
            }
        }
	}
}
