/*
 * Runs one drop exchange as a short-lived component. start opens a yes/no dialog showing the
 * award. Yes sends the exchange API with the award id and the price, and no destroys the
 * component. On success the freed award and the server's new drop totals are applied, then either
 * a wallpaper download follows or a result dialog opens whose close destroys the component. On
 * failure the error goes to the API manager and the component is destroyed.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UniRx;
using briteren.framework;
using briteren.framework.util;
using briteren.framework.request;
using app.ui.dialog;
using app.web.api;
using app.data;
using app.data.drop.award;
using Monster = app.data.drop.award.Monster;
using app.sound;
using app.scene.maingame.menu.drop.wallpaper;

namespace app.scene.maingame.menu.drop.request
{
	public class Exchange : app.util.Behaviour
	{
		protected Award _award;

		public Exchange setup( Award award )
		{
			_award = award;

			return	this;
		}

		public Exchange start()
		{
			確認ダイアログ作成();

			return	this;
		}

		private IEnumerator 実行()
		{
			Debug.Log( "交換: 実行" );

			string	price	= _award.drops.ToString();
			int		daid	= _award.daid;
			pr_exchange_drop api = ApiCatalog.ドロップ交換( daid, price );
			// Bound to this component with AddTo, so destroying the component disposes the pending
			// call.
			api.Subscribe(
				( response ) => {
					StartCoroutine( 成功( response ) );
				},
				( error ) => {
					StartCoroutine( 失敗( error ) );
				}
			)
			.AddTo( this );

			yield return null;
		}

		protected IEnumerator 成功( pr_exchange_drop.Response response )
		{
			Debug.Log( "交換: 成功" );

			Managers.soundManager.requestPlay( SoundResourcesList.Type.ドロップ交換 );

			// SetValueAndForceNotify pushes the server's drop totals even when they are equal, so
			// subscribed rows recheck their shade.
			DataInterface.dropAwardManager.free( response.daward );
			var drops = Drops.create( response.drop );
			DataInterface.drops.SetValueAndForceNotify( drops );

			if( _award is Wallpaper ) {
				var request = gameObject.AddComponent<app.scene.maingame.menu.drop.wallpaper.request.Download>().setup( _award as Wallpaper ).start();
				while( request != null ) {
					yield return null;
				}
				Destroy( this );
			}

			if( _award is Dungeon ) {
				string title = string.Empty;
				string message = Messages.GetMessage( "ダンジョンGET!!" );
				成功ダイアログ作成( title, message );
			}

			if( _award is Monster ) {
				string title = string.Empty;
				string message = Messages.GetMessage( "モンスターGET!!" );
				成功ダイアログ作成( title, message );
			}

			yield return null;
		}

		private IEnumerator 失敗( Exception error )
		{
			Debug.LogError( "交換: 失敗" );

			App.apiManager.onError( error );
			Destroy( this );

			yield return null;
		}

		private Dialog 確認ダイアログ作成()
		{
			return	YesNoボタン付きダイアログ.create().setup<DialogContent>(
				"確認ダイアログ",
				_award.name,
				( anchor ) => {
					return	DialogContent.create( anchor ).setup( _award );
				},
				
				() => {
					StartCoroutine( 実行() );
				},
				() => {
					Destroy( this );
				},

				true
			);
		}
		private Dialog 成功ダイアログ作成( string title, string body )
		{
			return	OKボタン付きダイアログ.create().setup(
				"成功ダイアログ",
				title,
				body,
				() => {
					Destroy( this );
				},

				null,

				true
			);
		}
	}
}
