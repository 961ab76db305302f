/*
 * Reads the launch URL from the native bridge and splits its query into key/value pairs.
 */
using System.Collections.Generic;
using app.native;

namespace app
{
	public class CustomUrlScheme
	{
		public static string get()
		{
			return NativeBridge.GetURLScheme();
		}

		public static Dictionary<string, string> getParameters()
		{
			var list = new Dictionary<string, string>();
			
			var scheme = get();
			if (!string.IsNullOrEmpty(scheme))
			{
				var connecter = "://";
				// For example, "<urlScheme>://?a=1&b=x=y" has its prefix stripped, then its
				// leading '?', and splits into "a=1" and "b=x=y".
				var parameters = scheme
					.Replace(Define.urlScheme+connecter, string.Empty)
					.TrimStart('?')
					.Split(new string[]{"&"}, System.StringSplitOptions.None)
					;
					
					foreach(var parameter in parameters)
					{
					   // Splitting at the first '=' only gives b the value "x=y". Parts with no
					   // '=' are dropped, and a repeated key keeps its last value.
					   var kvp = parameter
						   .Split(new string[]{"="}, 2, System.StringSplitOptions.None)
						   ;
						   
						if (kvp.Length == 2)
						{
							var key = kvp[0];
							var val = kvp[1];
							
							list[key] = val;
						}
					}
				
			}
			return list;
		}
	}
}
