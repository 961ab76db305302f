/*
 * Fills the confirmation dialog shown before a drop exchange. setup(Award) picks an overload by
 * the award's runtime type. Each overload builds a DropExchangeRate row for the price, switches
 * between the wallpaper and dungeon layouts, and loads a thumbnail from cache or from the image
 * server. The body text is a localized message chosen by the same type test.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using briteren.framework.util;
using briteren.framework.resource;
using briteren.framework.request;
using briteren.framework.ui;
using app.data;
using app.request;

namespace app.scene.maingame.menu.drop
{
	public class DialogContent : Scene.Object
	{
		[SerializeField]
		Text _body;

		[SerializeField]
		GameObject _dropExchangeRateAnchor;
		private DropExchangeRate _dropExchangeRate;

		[SerializeField]
		GameObject _wallpaperMode;

		[SerializeField]
		GameObject _dungeonMode;

		[SerializeField]
		Image _wallpaperThumbNailImage;

		[SerializeField]
		Image _dungeonThumbNailImage;

		public static string prefabPath {
			get	{	return "Prefabs/Scene/MainGame/Menu/Drop/DialogContent"; }
		}
		public static DialogContent create( GameObject parent )
		{
			return	parent.loadPrefabFromResources<DialogContent>( prefabPath );
		}

		public string body
		{
			set {
				Debug.Assert( _body != null );
				_body.text = value;
			}
		}

		public DropExchangeRate dropExchangeRate {
			get	{	return _dropExchangeRate; }
		}


		public DialogContent setup( app.data.drop.award.Award award )
		{
			// These are separate if-checks, not else-if; an award of none of the three types
			// leaves the body and the rate row unset.
			if( award is app.data.drop.award.Wallpaper ) {
				setup( (app.data.drop.award.Wallpaper)award );
				body = Messages.GetMessage( "ドロップ=>壁紙交換文言" );
			}
			if( award is app.data.drop.award.Dungeon ) {
				setup( (app.data.drop.award.Dungeon)award );
				body = Messages.GetMessage( "ドロップ=>ダンジョン交換文言" );
			}
			if( award is app.data.drop.award.Monster ) {
				setup( (app.data.drop.award.Monster)award );
				body = Messages.GetMessage( "ドロップ=>モンスター交換文言" );
			}

			return	this;
		}

		public void setup( app.data.drop.award.Wallpaper wallpaper )
		{
			setup( wallpaper.drops );

			_dungeonMode.SetActive( false );
			_wallpaperMode.SetActive( true );
			画像のセットアップ( _wallpaperThumbNailImage, wallpaper.previewImagePath );
		}
		public void setup( app.data.drop.award.Dungeon dungeon )
		{
			setup( dungeon.drops );

			_wallpaperMode.SetActive( false );
			_dungeonMode.SetActive( true );
			画像のセットアップ( _dungeonThumbNailImage, dungeon.iconImagePath );
		}
		public void setup( app.data.drop.award.Monster monster )
		{
			setup( monster.drops );

			_wallpaperMode.SetActive( false );
			// Monster awards reuse the dungeon layout and its thumbnail image.
			_dungeonMode.SetActive( true );
			画像のセットアップ( _dungeonThumbNailImage, monster.iconImagePath );
		}

		public void 画像のセットアップ( Image image, string path )
		{
			// The URL and the cache file share the same relative path, e.g. path "a.png" gives
			// server+"a.png" and cache+"a.png".
			Downloader downloader =
				new Downloader {
					url = App.imageServer + path,
					header = app.web.api.ApiCrypto.defaltHeaders,
				};

			DownloadCache.loadSpriteFromCacheOrDownload(
				downloader,
				App.imageCachePath + path,
				( sprite ) => {
					// A null sprite keeps whatever sprite the prefab had; only an exception hides
					// the image.
					if( sprite != null ) {
						image.sprite = sprite;
					}
				},
				( exception ) => {
					image.gameObject.SetActive( false );
				}
			);
		}

		private void setup( Drops need )
		{
			// A new row is instantiated on every call, so calling setup twice leaves two rows
			// under the anchor.
			_dropExchangeRate = DropExchangeRate.create( _dropExchangeRateAnchor );
			_dropExchangeRate.setup( need );
			_dropExchangeRate.gameObject.SetActive( true );

			_dropExchangeRate.transform.localPosition = new Vector3( 0f, 0f, 0f );
			// The fixed 650x64 size and centered layout override the prefab's sizing; the Vector3
			// converts to a Vector2 and its z is dropped.
			_dropExchangeRate.GetComponent<RectTransform>().sizeDelta = new Vector3( 650f, 64f );
			_dropExchangeRate.GetComponent<HorizontalLayoutGroup>().childAlignment = TextAnchor.MiddleCenter;
		}
	}
}
