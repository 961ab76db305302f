/*
 * Opens a web view on Android by calling a ShowWebView method on Unity's current activity through
 * JNI.
 */
using System;
using UnityEngine;

namespace briteren.framework.network.web
{
	/// <summary>
    /// WebViewを使用するメソッド.
	/// </summary>
	public static class WebView
    {
        /// <summary>
        /// WebViewを開く.
        /// </summary>
        public static void Show( String url )
        {
            // These JNI calls need an Android player and an activity that defines ShowWebView
            // taking a single string.
            AndroidJavaClass up = new AndroidJavaClass( "com.unity3d.player.UnityPlayer" );
            AndroidJavaObject activity = up.GetStatic< AndroidJavaObject >( "currentActivity" );
            activity.Call( "ShowWebView", url );
            Debug.Log( "OK!!!!!!!!!" );
        }

        /// <summary>
        /// WebViewが開いているか.
        /// </summary>
        public static bool isShow()
        {
            return false;
        }
    }
}
