/*
 * create instantiates a Flow of type T under the HTTP manager's object and names it after the
 * type. The two content classes read their server addresses from App settings.
 */
using UnityEngine;
using LitJson;
using Ionic.Zlib;
using briteren.framework;
using briteren.framework.flow;
using briteren.framework.network;
using app.web.server;

namespace app.web.contents
{    
	public class Content : ServerRequest
	{
		public static T create<T>()
		where T : Flow
		{
			var flow = Flow.InstanciateFlow<T>(Managers.httpManager.gameObject);
			flow.name = typeof(T).Name;
			return flow;
		}
	}
	
	public class NeedUserAgent
	{
	}

	public class Image : NeedUserAgent
	{
		private string server
		{
			get
			{
				return App.imageServer;
			}
		}
	}

	public class CardThumnail : NeedUserAgent
	{
		private string server
		{
			get
			{
				return App.cardThumnailImageServer;
			}
		}
	}

}
