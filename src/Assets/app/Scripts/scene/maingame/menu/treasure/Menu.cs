/*
 * Builds the treasure menu. setup sets the title and creates a MenuContent in the layout.
 * onReflesh destroys that content and builds a new one, so the list is rebuilt from the current
 * award data.
 */
namespace app.scene.maingame.menu.treasure
{
	using UnityEngine;
    using app.scene.maingame;
		
	/*
	 * トレジャーメニュー
	 */
	public class Menu : menu.Menu, ITopLevelMenu
	{
        /*
         * 生成
         */
        public static Menu create(GameObject parent)
		{
			return create<Menu>(parent, "トレジャー");
		}

		/*
		 * 初期化
		 */
		public Menu setup()
		{
			this.layout
				.setupTitle(Messages.GetMessage("トレジャー"), "icon_treasure_title_")
				.setupContent<MenuContent>(anchor =>
				{
					return MenuContent.create(anchor)
						.setup();
				});

			return this;
		}

        /// <summary>
        /// Only the content is replaced; the title set in setup stays.
        /// </summary>
        public override void onReflesh()
        {
            this.layout.destroyContent();
            this.layout
              .setupContent<MenuContent>(anchor =>
              {
                  return MenuContent.create(anchor)
                  .setup();
              }
              );
        }
    }
}
