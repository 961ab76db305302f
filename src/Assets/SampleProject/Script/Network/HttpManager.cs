/*
 * Keeps a static handle to the HTTP manager object and shows a connecting dialog while traffic
 * runs long. HttpRequest components are added to this object, so counting them, together with the
 * API manager's busy state, tells whether traffic is in flight. The Start loop polls that every
 * frame and hands off to a routine that shows the dialog only for traffic still running after one
 * second.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UniRx;
using briteren.framework;
using briteren.framework.util;

using briteren.framework.localsave;
using app.web.api.error;
using briteren.framework.network.server;

using uobject = UnityEngine.Object;  // クラス名が同じになるためuobject名でエイリアスしておく
using briteren.framework.network.web;

namespace briteren.framework.network
{
    /// <summary>
    /// Webリクエスト管理.
    /// </summary>
    public class HttpManager : util.CoroutineBehaviour
    {
        public static HttpManager _instance;

        public static HttpManager instance
        {
            get
            {
                return _instance;
            }
        }

        void Awake()
        {
            // Each Awake overwrites the static reference, so the most recently awakened instance
            // is the one returned.
            _instance = this;
        }

        /// <summary>
        /// 通信中か
        /// </summary>
        public bool isConnecting
        {
            get{ return GetComponents< HttpRequest >().Length > 0 || global::app.web.api.ApiManager.instance.isExecuting(); }
        }

        /// <summary>
        /// 自動通信中処理
        /// </summary>
        IEnumerator Start()
        {
            while( true )
            {
                if( this.isConnecting == true )
                {
                    yield return StartCoroutine( 通信中処理() );
                }
                yield return null;
            }
        }

		/// <summary>
		/// Webリクエストの通信状況を監視
		/// </summary>
		IEnumerator 通信中処理()
		{
			yield return wait( 1.0f );
			// Traffic that finishes within the first second, such as a 0.6 second request, fails
			// this check and never shows a dialog.
			if( this.isConnecting == true )
			{
				var dialog = global::app.ui.dialog.通信中ダイアログ.create().setup();
                while (this.isConnecting)
				{
					yield return null;
				}
				if( dialog != null ) dialog.requestForClose();

				// This pause also delays the next poll in Start, so no new dialog can appear for
				// 1.5 seconds after one closes.
				yield return wait( 1.5f );
			}
        }

        /// <summary>
        /// すべてのリクエストを破棄
        /// </summary>
        public void clean()
        {
            List< GameObject > removeList = new List<GameObject>();
            for( var i = 0; i < transform.childCount; ++i )
            {
                var child = transform.GetChild( i );
                if( child == null || child.gameObject == null )
                {
                    continue;
                }
                removeList.Add( child.gameObject );
            }

            foreach( var go in removeList )
            {
                if( go != null )
                {
                    Destroy( go );
                }
            }

            // Removing every HttpRequest component clears that part of isConnecting once Unity
            // carries out the deferred Destroy at the end of the frame.
            foreach( var request in GetComponents< HttpRequest >() )
            {
                Destroy( request );
            }
        }
    }
}
