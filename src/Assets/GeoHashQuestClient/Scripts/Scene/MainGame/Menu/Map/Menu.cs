/*
 * The map (radar) top-level menu. setup builds the title and the MenuContent. The two onGet
 * handlers turn a tapped radar target into a get request component and hold locks keyed by that
 * request.
 */
namespace app.scene.maingame.menu.map
{
	using UnityEngine;
	using app.scene.maingame;
	using app.scene.maingame.menu.map.request;

	/*
	 * マップメニュー (レーダー)
	 */
	public class Menu : menu.Menu, ITopLevelMenu
	{
		/*
		 * 生成
		 */
		public static Menu create(GameObject parent)
		{
			return create<Menu>(parent, "マップ");
		}

		/*
		 * メニュー内容 (サーチボタン、縮尺切り替えなど)
		 */
		public MenuContent content
		{
			get
			{
				return this.layout.content<MenuContent>();
			}
		}

		/*
		 * 初期化
		 */
		public Menu setup()
		{
			this.layout
				.setupTitle(Messages.GetMessage("マップ"), "icon_map_title_")
				.setupContent<MenuContent>(anchor =>
				{
					return MenuContent.create(anchor)
						.setup(this);
				});

			return this;
		}

		/*
		 * レーダー上のトレジャーがタップされた
		 */
		public void onGetTreasure(app.scene.maingame.radar.target.treasure.View view)
		{
			// The request is the lock key for the treasure-getting lock, which monster taps read
			// through isGetting, and for the input block.
			var request = gameObject.AddComponent<GetTreasure>().setup(view).start();
			app.scene.maingame.radar.target.treasure.ViewManager.instance.treasureGettingLocks.get(request);
			inputBlocking.locks.get(request);
		}

		/*
		 * レーダー上のモンスターがタップされた
		 */
		public void onGetMonster(app.scene.maingame.radar.target.monster.View view)
		{
			var request = gameObject.AddComponent<GetMonster>().setup(view).start();
			// Unlike treasures, a monster get holds only the input-blocking lock.
			inputBlocking.locks.get(request);
		}
	}
}
