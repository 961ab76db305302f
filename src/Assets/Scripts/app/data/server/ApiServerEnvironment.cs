/*
 * Base server settings whose virtual properties return null unless a subclass overrides them.
 */
using System;

namespace app.data.server
{
	[System.Serializable]
	public class ApiServerEnvironment
	{
		public virtual string baseJsonUrl { get { return null; } }
		public virtual string userAgent { get { return null; } }
	}
}
