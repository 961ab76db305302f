/*
 * Declares the serializable response shapes for two bootstrap API calls. One carries a result code
 * and server-supplied strings; the other carries nested link items, banners, a list of app entries
 * and key-value settings.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

namespace app.data.bootstrap
{
	[Serializable]
	public class prbase
	{
		public int res = 0;
		public string api = null;
		public string apiflg = string.Empty;
		public string prpj = null;
		public string imdl = null;
		public string thdl = null;
		public string ver = null;
		public string surl = null;
		public string mmsg = null;
		public int? rs = null;
	}
}


namespace app.data.bootstrap
{
	[Serializable]
	public class prpad
	{
		public class ListItem
		{
			public string name;
			public string link;
			public string tag = string.Empty;
			public string param;
			/// <summary>
			/// Items nest through children, which forms a tree of links.
			/// </summary>
			public List<ListItem> children = null;		// 子供
			
			/// <summary>
			/// Another name for link.
			/// </summary>
			public string	action { get { return this.link; } }
		}

		public int res = 0;
		public List<ListItem> other = null;
		public List<Banner> banners = null;
		/// <summary>
		/// Starts as an empty list, unlike the other lists, so it is non-null on a newly
		/// constructed object.
		/// </summary>
		public List<NgApp> ng_list = new List<NgApp>();
		public List<Settings> settings = null;
			
	
		public class Banner
		{
			public string img = null;
			public string link = null;
		}

		public class NgApp
		{
			public string app = string.Empty;
			public string stat = string.Empty;
		}

		public class Settings
		{
			public string key = string.Empty;
			public string value = string.Empty;
		}
	};

}
