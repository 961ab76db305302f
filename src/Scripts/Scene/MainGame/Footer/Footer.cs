/*
 * Creates the footer from its prefab, activates it, and exposes its message board and menu bar.
 * setup only passes through to the menu bar's setup, which builds the menu buttons.
 */
using briteren.framework.util;
using UnityEngine;

namespace app.scene.maingame.footer
{
	public class Footer : Scene.Object
	{
		public static string prefabPath {
			get {
				return "Prefabs/Scene/MainGame/Footer/Footer";
			}
		}
		/// <summary>
		/// The object is activated here, so the footer is visible as soon as it is created, even
		/// before setup runs.
		/// </summary>
		public static Footer create (GameObject parent) {
			var footer = BehaviourEx.loadPrefabFromResources<Footer> (prefabPath, parent);
			footer.SetActive (true);
			return footer;
		}

		[SerializeField]
		public MessageBoard _messageBoard;

		public MessageBoard messageBoard {
			get {
				return _messageBoard;
			}
		}
		[SerializeField]
		public FooterMenus _menuBar;

		public FooterMenus menuBar {
			get {
				return _menuBar;
			}
		}

		public Footer setup()
		{
			_menuBar.setup ();
			return this;
		}
	}
}
