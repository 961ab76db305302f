using UnityEngine;
using System;

namespace briteren.framework.network.server
{
	/// <summary>
	/// サーバー.
	/// </summary>
	public class Server
	{
		/// <summary>
		/// ドメイン
		/// </summary>
		public virtual String domain
		{
			// Subclasses must override domain; the base always throws.
			get{ throw new Exception(); }
		}
	}
}
