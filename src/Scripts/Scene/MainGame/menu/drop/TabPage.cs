/*
 * Base tab for the drop menu. setup makes single-touch taps on the tab button select this page.
 * onFrontPage builds the list view and its items once and afterwards only shows it; onBackPage
 * hides it. Subclasses fill setupListItems and may start observe to refresh the menu when their
 * data changes.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UniRx;
using briteren.framework.util;
using briteren.framework.ui;
using briteren.framework.ui.listView;
using briteren.framework.request;
using briteren.framework.resource;
using briteren.framework.validation;
using app.ui.dialog;
using app.data;

namespace app.scene.maingame.menu.drop
{
	public class TabPage : Scene.Object
	{
		[SerializeField]
		Button _tabButton;

		[SerializeField]
		GameObject _listViewAnchor;

		protected app.ui.parts.listView.ListView listView { get; set; }

		public TabPage setup( TabPages tabPages )
		{
			_tabButton.OnClickAsObservable()
			.Where(
				( value ) => {
					return Input.touchCount == 1;
				}
			)
			.Subscribe(
				( value ) => {
					tabPages.setCurrentPage( this );
				}
			)
			.AddTo( gameObject );

			return	this;
		}

		public virtual void onFrontPage()
		{
			if( listView == null ) {
				listView = app.ui.parts.listView.ListView.create( _listViewAnchor );
				setupListItems();
			}

			_listViewAnchor.gameObject.SetActive( true );
		}

		public virtual void onBackPage()
		{
			_listViewAnchor.gameObject.SetActive( false );
		}

		public virtual void setupListItems()
		{
			;
		}

		public IEnumerator observe( Func<bool> checkFunc )
		{
			// Polls every 5 s plus one frame. On the first true check it asks the parent Menu to
			// refresh, waits for that, and ends; without a Menu parent it just ends.
			while( true ) {
				yield return new WaitForSeconds( 5f );
				if( checkFunc() ) {
					Debug.Log( "更新有り=>" );
					var menu = this.getComponentForParentDirection<Menu>();
					if( menu != null ) {
						Debug.Log( "メニューリフレッシュ>" );
						yield return wait( menu.requestReflesh() );
					}
					break;
				}
				yield return null;
			}
		}
	}
}
