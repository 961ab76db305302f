/*
 * Loads drop data before building the tabs. setup starts a Get request and registers it with the
 * treasure-getting locks. Only on success does it create the TabPages for the requested type;
 * errors go to the API manager. The subscription is tied to this GameObject, so destroying the
 * content drops the callback.
 */
using System;
using UnityEngine;
using UniRx;
using briteren.framework.util;
using app.web.api;
using app.flow.drop;
using app.scene.maingame.radar.target.treasure;

namespace app.scene.maingame.menu.drop
{
	public class MenuContent : app.scene.maingame.menu.MenuContent
	{
		TabPages _tabPages;

		public static string prefabPath {
			get {	return	"Prefabs/Scene/MainGame/Menu/Drop/MenuContent"; }
		}

		public static MenuContent create( GameObject parent )
		{
			return	parent.loadPrefabFromResources<MenuContent>( prefabPath );
		}

		public TabPages tabPages {
			get {	return _tabPages; }
		}

		public MenuContent setup( Type tabPageType = null )
		{
			var get = Get.create().start();
			ViewManager.instance.treasureGettingLocks.get( get.gameObject );

			var disposable =
				get.Subscribe(
					_ => {
						_tabPages = TabPages.create( gameObject ).setup( tabPageType );
					},
					error => {
						App.apiManager.onError( error );
					}
				);
			disposable.AddTo( gameObject );

			return	this;
		}
	}
}
