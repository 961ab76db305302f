/*
 * Builds the sync menu: a factory creates it under the name 同期, and setup fills the layout with a
 * title and a MenuContent, then hides the scene footer.
 */
namespace app.scene.maingame.menu.sync
{
	using UnityEngine;
    using app.scene.maingame;
		
	/*
	 * ダウンロードメニュー
	 */
	public class Menu : menu.Menu, ITopLevelMenu
	{
        /*
         * 生成
         */
        public static Menu create(GameObject parent)
		{
			return create<Menu>(parent, "同期");
		}

		/*
		 * 初期化
		 */
		public Menu setup()
		{
			this.layout
				.setupTitle(Messages.GetMessage("データダウンロード"), "icon_treasure_title_")
				.setupContent<MenuContent>(anchor =>
				{
					return MenuContent.create(anchor)
						.setup();
				});

            scene.footer.gameObject.SetActive(false);

			return this;
		}
	}
}
