/*
 * Base list row for drop-exchange awards. setup fills the name, thumbnail and price row, then
 * subscribes to the held-drop value so a shade covers the row whenever the price can't be paid,
 * and wires single-touch taps. A tap runs the selection coroutine under an input lock.
 * Unaffordable awards play a cancel sound, dungeon and monster awards need a linked account, and
 * the rest start an Exchange request. Subclasses supply prefabs and may override the virtual
 * steps.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UniRx;
using briteren.framework;
using briteren.framework.util;
using briteren.framework.resource;
using briteren.framework.request;
using briteren.framework.ui;
using app.flow.drop;
using app.scene.maingame.radar.target.treasure;
using app.data;
using app.request;
using app.sound;
using app.ui.dialog;

namespace app.scene.maingame.menu.drop
{
	public class ListViewItem : Scene.Object
	{
		[SerializeField]
		Text _nameText;

		[SerializeField]
		Image _thumbnail;

		[SerializeField]
		GameObject _dropExchangeRateAnchor;
		protected app.scene.maingame.menu.drop.DropExchangeRate _dropExchangeRate;

		[SerializeField]
		protected Button _button;

		[SerializeField]
		protected Image _shade;

		protected app.data.drop.award.Award _award;

		// ========================================================================================

		public ListViewItem setup( app.data.drop.award.Award award )
		{
			Debug.Assert( award != null );
			_award = award;

			_button.interactable = true;
			// The order matters: the rate row must exist before the drop subscription, whose
			// handler reads it.
			報酬名のセットアップ( _award.name );
			報酬サムネイル画像ダウンロード( _award.iconImagePath );
			報酬交換レートのセットアップ( _award.drops );
			所持ドロップ数変化時処理セットアップ();
			タップ時処理セットアップ();

			gameObject.SetActive( true );

			return	this;
		}

		private void 報酬名のセットアップ( string name )
		{
			_nameText.text = name;
		}

		private void 報酬サムネイル画像ダウンロード( string path )
		{
			Downloader downloader =
				new Downloader {
					url = App.imageServer + path,
					header = app.web.api.ApiCrypto.defaltHeaders,
				};

			DownloadCache.loadSpriteFromCacheOrDownload(
				downloader,
				App.imageCachePath + path,
				( sprite ) => {
					if( sprite != null ) {
						_thumbnail.sprite = sprite;
					}
				},
				( exception ) => {
					_thumbnail.gameObject.SetActive( false );
				}
			);
		}

		private void 報酬交換レートのセットアップ( Drops drops )
		{
			// The row is created only once per item, so a later setup with another award keeps the
			// first price.
			if( _dropExchangeRate == null ) {
				_dropExchangeRate = app.scene.maingame.menu.drop.DropExchangeRate.create( _dropExchangeRateAnchor );
				_dropExchangeRate.gameObject.SetActive( true );


				_dropExchangeRate.setup( drops );
			}
			所持ドロップ数変化時処理();
		}

		private void 所持ドロップ数変化時処理セットアップ()
		{
			// Each setup call adds one more subscription, disposed when the GameObject is
			// destroyed.
			DataInterface.drops.Subscribe(
				( drops ) => {
					所持ドロップ数変化時処理();
				}
			)
			.AddTo( gameObject );
		}
		protected virtual void 所持ドロップ数変化時処理()
		{
			if( _dropExchangeRate.isChangable() ) {
				_shade.gameObject.SetActive( false );
			}
			else {
				_shade.gameObject.SetActive( true );
			}
		}

		protected virtual void タップ時処理セットアップ()
		{
			_button.OnClickAsObservable()
			.Where(
				( value ) => {
					// Taps count only while exactly one finger touches the screen; a mouse click
					// with no touches gives 0 and is dropped.
					return Input.touchCount == 1;
				}
			)
			.Subscribe(
				( value ) => {
					選択時();
				}
			)
			.AddTo( gameObject );
		}

		protected virtual void 選択時()
		{
			Debug.Log( "選択時" );
			var request = gameObject.AddComponent<WaitForComplete>().setup( 選択時処理() );
			// Registers the waiting request with the current menu's input-blocking locks while the
			// selection coroutine runs.
			Scene.Object.scene.currentMenu.inputBlocking.locks.get( request );
		}

		protected virtual IEnumerator 選択時処理()
		{
			Debug.Log( "選択時処理" );
			if( _dropExchangeRate.isChangable() ) {
				Managers.soundManager.requestPlay( SoundResourcesList.Type.決定 );
			}
			else {
				Managers.soundManager.requestPlay( SoundResourcesList.Type.キャンセル );
				yield break;
			}
			if( App.link.isLinked == false ) {
				// Without a linked account, dungeon and monster awards open a prompt dialog
				// instead of an exchange; wallpapers go on.
				if(( _award is app.data.drop.award.Dungeon ) || ( _award is app.data.drop.award.Monster )) {
					yield return wait( app.ui.dialog.DialogFactory.パズドラ連動を促すダイアログ作成() );
					yield break;
				}
			}

			var request = gameObject.AddComponent<app.scene.maingame.menu.drop.request.Exchange>().setup( _award ).start();
			yield return	wait( request );
		}

		public void update()
		{
			// SetActive is called only when the state differs, e.g. an enabled award on an
			// inactive row activates it.
			if( _award.enable ) {
				if( gameObject.activeSelf == false ) {
					gameObject.SetActive( true );
				}
			}
			else {
				if( gameObject.activeSelf ) {
					gameObject.SetActive( false );
				}
			}
		}
	}
}
