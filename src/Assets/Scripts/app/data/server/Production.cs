/*
 * Overrides the base settings with a fixed bootstrap JSON address and user agent string.
 */
using System;

namespace app.data.server
{
	[System.Serializable]
	public class Production : ApiServerEnvironment
	{
		public override string baseJsonUrl { get { return "https://dl.radar.example/bj/prbase-adr-jp.json"; } }
		public override string userAgent { get { return "PadRadar"; } }
	}

}
