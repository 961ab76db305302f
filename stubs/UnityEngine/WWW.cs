// Stands in for UnityEngine.WWW and WWWForm: real HTTP through one static HttpClient, asynchronous (isDone is polled by
// coroutines), with game host names mapped through StandIn.Engine.HostMap (path, query and Host header kept).
// responseHeaders have upper-case keys and "STATUS", as Unity's; error is "404 Not Found" style or a connection error.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine
{
	public class WWW : CustomYieldInstruction, IDisposable
	{
		static readonly HttpClient s_Client = new HttpClient(new SocketsHttpHandler { UseCookies = false, AllowAutoRedirect = true, AutomaticDecompression = DecompressionMethods.All })
		{ Timeout = TimeSpan.FromSeconds(100) };

		internal static int s_InFlight; // requests sent and not answered yet
		readonly CancellationTokenSource m_Cts = new CancellationTokenSource();
		volatile bool m_Done;
		string m_Error;
		byte[] m_Bytes = new byte[0];
		Dictionary<string, string> m_ResponseHeaders = new Dictionary<string, string>();
		Texture2D m_Texture;

		public WWW(string url) : this(url, (byte[])null, null) { }
		public WWW(string url, WWWForm form) : this(url, form?.data ?? new byte[0], form?.headers) { }
		public WWW(string url, byte[] postData, Dictionary<string, string> headers)
		{
			var h = headers == null ? new Dictionary<string, string>() : new Dictionary<string, string>(headers);
			Interlocked.Increment(ref s_InFlight);
			Task.Run(() => Send(url, postData, h));
		}

		/// <summary>The URL actually requested after StandIn.Engine.HostMap, and the original authority for the Host header (null if unmapped).</summary>
		internal static string Map(string url, out string host)
		{
			host = null;
			if (!Uri.TryCreate(url, UriKind.Absolute, out var u) || (u.Scheme != "http" && u.Scheme != "https")) return url;
			var map = StandIn.Engine.HostMap;
			if (map.TryGetValue(u.Authority, out var addr) || map.TryGetValue(u.Host, out addr) || map.TryGetValue("*", out addr))
			{
				host = u.Authority;
				var target = addr.Contains("://") ? addr.TrimEnd('/') : "http://" + addr.TrimEnd('/');
				return target + u.PathAndQuery;
			}
			return url;
		}

		async Task Send(string url, byte[] postData, Dictionary<string, string> headers)
		{
			try
			{
				var target = Map(url, out var host);
				var req = new HttpRequestMessage(postData != null ? HttpMethod.Post : HttpMethod.Get, target);
				if (host != null) req.Headers.Host = host;
				if (postData != null)
				{
					req.Content = new ByteArrayContent(postData);
					req.Content.Headers.ContentType = new MediaTypeHeaderValue("application/x-www-form-urlencoded");
				}
				foreach (var kv in headers)
				{
					if (kv.Key.StartsWith("Content-", StringComparison.OrdinalIgnoreCase))
					{
						if (req.Content == null) continue;
						req.Content.Headers.Remove(kv.Key);
						req.Content.Headers.TryAddWithoutValidation(kv.Key, kv.Value);
					}
					else if (!kv.Key.Equals("Host", StringComparison.OrdinalIgnoreCase)) req.Headers.TryAddWithoutValidation(kv.Key, kv.Value);
				}
				using (var resp = await s_Client.SendAsync(req, m_Cts.Token).ConfigureAwait(false))
				{
					var body = await resp.Content.ReadAsByteArrayAsync().ConfigureAwait(false);
					var rh = new Dictionary<string, string>();
					var reason = string.IsNullOrEmpty(resp.ReasonPhrase) ? Reason(resp.StatusCode) : resp.ReasonPhrase;
					rh["STATUS"] = "HTTP/" + resp.Version.ToString(2) + " " + (int)resp.StatusCode + " " + reason;
					foreach (var hd in resp.Headers.Concat(resp.Content.Headers)) rh[hd.Key.ToUpperInvariant()] = string.Join(", ", hd.Value);
					m_Bytes = body;
					m_ResponseHeaders = rh;
					if (!resp.IsSuccessStatusCode) m_Error = (int)resp.StatusCode + " " + reason;
				}
			}
			catch (OperationCanceledException) when (m_Cts.IsCancellationRequested) { m_Error = "Aborted"; }
			catch (OperationCanceledException) { m_Error = "Request timeout"; }
			catch (HttpRequestException e) { m_Error = e.InnerException is System.Net.Sockets.SocketException ? "Cannot connect to destination host" : e.Message; }
			catch (Exception e) { m_Error = e.Message; }
			finally { m_Done = true; Interlocked.Decrement(ref s_InFlight); }
		}
		static string Reason(HttpStatusCode c)
		{
			var s = c.ToString();
			var sb = new StringBuilder();
			for (int i = 0; i < s.Length; i++) { if (i > 0 && char.IsUpper(s[i])) sb.Append(' '); sb.Append(s[i]); }
			return sb.ToString();
		}

		public bool isDone => m_Done;
		public override bool keepWaiting => !m_Done;
		/// <summary>
		/// Progress jumps from 0 to 1 when the answer is in; Unity's WWW reports the fraction
		/// downloaded in between.
		/// </summary>
		public float progress => m_Done ? 1f : 0f;
		public string error => m_Done ? m_Error : null;
		public byte[] bytes => m_Done ? m_Bytes : new byte[0];
		public string text
		{
			get
			{
				if (!m_Done) return "";
				var b = m_Bytes;
				int skip = b.Length >= 3 && b[0] == 0xEF && b[1] == 0xBB && b[2] == 0xBF ? 3 : 0;
				return Encoding.UTF8.GetString(b, skip, b.Length - skip);
			}
		}
		public Dictionary<string, string> responseHeaders => m_Done ? m_ResponseHeaders : new Dictionary<string, string>();
		public Texture2D texture
		{
			get
			{
				if (!m_Done) return new Texture2D(2, 2);
				if (m_Texture == null) { m_Texture = new Texture2D(2, 2); m_Texture.LoadImage(m_Bytes); }
				return m_Texture;
			}
		}
		public void Dispose() { if (!m_Done) m_Cts.Cancel(); }
	}

	/// <summary>
	/// Only string fields exist and the body is always URL-encoded; Unity's WWWForm also takes
	/// binary data and then sends multipart/form-data.
	/// </summary>
	public class WWWForm
	{
		readonly List<KeyValuePair<string, string>> m_Fields = new List<KeyValuePair<string, string>>();

		public void AddField(string fieldName, string value) => m_Fields.Add(new KeyValuePair<string, string>(fieldName, value ?? ""));

		public Dictionary<string, string> headers => new Dictionary<string, string> { ["Content-Type"] = "application/x-www-form-urlencoded" };

		public byte[] data => Encoding.ASCII.GetBytes(string.Join("&", m_Fields.Select(f => WebUtility.UrlEncode(f.Key) + "=" + WebUtility.UrlEncode(f.Value))));
	}
}
