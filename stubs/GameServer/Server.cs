// Stand-in for the game's server (the PAD Radar API, base-JSON and content hosts), on 127.0.0.1.
// A plain HTTP/1.1 listener on a TcpListener: GET only, one request per connection.
// Paths:  /bj/prbase-adr-jp.json  base JSON (app.data.bootstrap.prbase)
//         /bj/prpad-adr-jp.json   settings JSON (app.data.bootstrap.prpad)
//         /api/{action}?aid=N&... the game's API (see Actions.cs)
//         /img/{path}, /th/{path} content files (BatchDownloadList.json, blank images), /www/{path} pages
// The game's host names (Hosts) are mapped onto BaseUrl by the engine stand-in's StandIn.Engine.HostMap.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace GameServer
{
	public sealed partial class Server : IDisposable
	{
		// The host names the game asks for: the base-JSON host (app.data.server.Production) and the hosts handed out in prbase.
		public const string BaseJsonHost = "dl.radar.example";
		public const string ApiHost = "api.radar.example";
		public const string ImageHost = "img.radar.example";
		public const string WebHost = "www.radar.example";
		public static readonly string[] Hosts = { BaseJsonHost, ApiHost, ImageHost, WebHost };

		// Settings (may be changed while running)
		public string Scheme = "https";                 // scheme of the URLs handed out (the game's own base URL is https)
		public bool Maintenance;                        // prbase.mmsg is set and every API answers 99 (メンテナンス中)
		public string MaintenanceMessage = "ただいまメンテナンス中です。";
		public string AppVersion = "1.0.0";             // prbase.ver: a newer one than the game's makes the title ask for an update
		public string MinimumAppVersion;                // login refuses older clients with 31 (アカバン及びクライアントバージョンエラー)
		public string StoreUrl = "https://play.google.com/store/apps/details?id=example.radar";
		public int RetrySeconds = 3;                    // prbase.rs
		const int SearchMinutes = 15;                   // the search energy one search spends (ts_time: the energy is full again)
		const int ComboBonusCount = 5;                  // a combo's bonus drops start at this drop (the game's Define.COMBO_BONUS_COUNT)
		const int NeighborSearchIntervalSeconds = 60;   // time until the next neighbour search (nus_time)
		const int SameSpotMinutes = 10;                 // a search at the same spot within this time gets ap = 0
		const int MonsterMax = 9;                       // mmax
		public bool Guests;                             // new players are guests, not linked to PAD (a pid of ten digits, as the game tells them)
		public bool DataRepair = true;                  // prpad.settings データ修復: the title shows the data-repair button (when there is a download cache)
		public Dictionary<int, int> StartMonsters = new Dictionary<int, int>();  // monsters each new player holds (monster id => count)
		public List<NeighborSeed> ExtraNeighbors = new List<NeighborSeed>();   // given to each new player
		public List<MailSeed> ExtraMails = new List<MailSeed>();               // in each new player's mailbox
		public List<int> ExtraPxStampTypes = new List<int>();                  // px codes each new player holds
		public int[] StartDrops = new int[6];                                  // drops each new player holds (red, blue, green, yellow, purple, rainbow)
		static readonly PxMonsterCode[] PxMonsterCodes =                       // codes the code scan accepts
		{
			new PxMonsterCode { Code = "PADX-0001-RADAR", MonsterId = 7 },
			new PxMonsterCode { Code = "PADX-0002-RADAR", MonsterId = 12 },
		};
		public Action<string> Log = line => Console.WriteLine(line);

		TcpListener _listener;
		CancellationTokenSource _stop;
		readonly object _lock = new object();

		public int Port { get; private set; }
		public string Address { get { return "127.0.0.1:" + Port; } }
		public string BaseUrl { get { return "http://" + Address + "/"; } }

		// URLs handed out to the game
		public string SettingsJsonUrl { get { return Scheme + "://" + BaseJsonHost + "/bj/prpad-adr-jp.json"; } }
		public string ApiUrl { get { return Scheme + "://" + ApiHost + "/api/"; } }
		public string ImageUrl { get { return Scheme + "://" + ImageHost + "/img/"; } }
		public string ThumbnailUrl { get { return Scheme + "://" + ImageHost + "/th/"; } }
		public string WebUrl { get { return Scheme + "://" + WebHost + "/www/"; } }

		public Server Start(int port = 0)
		{
			_listener = new TcpListener(IPAddress.Loopback, port);
			_listener.Start();
			Port = ((IPEndPoint)_listener.LocalEndpoint).Port;
			_stop = new CancellationTokenSource();
			var listener = _listener;
			var token = _stop.Token;
			Task.Run(() => AcceptLoop(listener, token));
			Log("GameServer: listening on " + BaseUrl);
			return this;
		}

		public void Stop()
		{
			if (_listener == null) return;
			_stop.Cancel();
			_listener.Stop();
			_listener = null;
		}

		public void Dispose() { Stop(); }

		async Task AcceptLoop(TcpListener listener, CancellationToken token)
		{
			while (!token.IsCancellationRequested)
			{
				TcpClient client;
				try { client = await listener.AcceptTcpClientAsync(token); }
				catch { return; }
				_ = Task.Run(() => Serve(client));
			}
		}

		void Serve(TcpClient client)
		{
			using (client)
			using (var stream = client.GetStream())
			{
				try
				{
					stream.ReadTimeout = 10000;
					var head = ReadHead(stream);
					if (head == null) return;
					var lines = head.Split("\r\n");
					var parts = lines[0].Split(' ');
					if (parts.Length < 3) { Write(stream, Reply.Text(400, "bad request")); return; }
					var headers = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
					for (int i = 1; i < lines.Length; i++)
					{
						int colon = lines[i].IndexOf(':');
						if (colon > 0) headers[lines[i].Substring(0, colon).Trim()] = lines[i].Substring(colon + 1).Trim();
					}
					Reply reply;
					if (parts[0] != "GET" && parts[0] != "HEAD") reply = Reply.Text(405, "GET only");
					else
					{
						try { lock (_lock) reply = Route(parts[1], headers); }
						catch (Exception e) { Log("GameServer: " + e); reply = Reply.Text(500, e.Message); }
					}
					Log("GameServer: " + parts[0] + " " + parts[1] + " -> " + reply.Status + (reply.Note != null ? " " + reply.Note : ""));
					Write(stream, reply, parts[0] == "HEAD");
				}
				catch (IOException) { }
			}
		}

		static string ReadHead(Stream stream)
		{
			var bytes = new List<byte>();
			int b;
			while ((b = stream.ReadByte()) >= 0)
			{
				bytes.Add((byte)b);
				int n = bytes.Count;
				if (n >= 4 && bytes[n - 4] == '\r' && bytes[n - 3] == '\n' && bytes[n - 2] == '\r' && bytes[n - 1] == '\n')
					return Encoding.ASCII.GetString(bytes.ToArray(), 0, n - 4);
				if (n > 65536) return null;
			}
			return null;
		}

		static void Write(Stream stream, Reply reply, bool headOnly = false)
		{
			var head = "HTTP/1.1 " + reply.Status + " " + (reply.Status == 200 ? "OK" : "Error") + "\r\n"
				+ "Content-Type: " + reply.ContentType + "\r\n"
				+ "Content-Length: " + reply.Body.Length + "\r\n"
				+ "Connection: close\r\n\r\n";
			var bytes = Encoding.ASCII.GetBytes(head);
			stream.Write(bytes, 0, bytes.Length);
			if (!headOnly) stream.Write(reply.Body, 0, reply.Body.Length);
			stream.Flush();
		}

		Reply Route(string target, Dictionary<string, string> headers)
		{
			int q = target.IndexOf('?');
			var path = Uri.UnescapeDataString(q < 0 ? target : target.Substring(0, q));
			var query = q < 0 ? string.Empty : Uri.UnescapeDataString(target.Substring(q + 1));
			if (path.StartsWith("/bj/prbase")) return Reply.Json(BaseJson());
			if (path.StartsWith("/bj/prpad")) return Reply.Json(SettingsJson());
			if (path.StartsWith("/api/")) return Api(path.Substring(5), query, headers);
			if (path.StartsWith("/img/")) return Content(path.Substring(5));
			if (path.StartsWith("/th/")) return Images.Png(path.Substring(4));
			if (path.StartsWith("/www/")) return Reply.Html("<html><body><h1>" + WebUtility.HtmlEncode(path.Substring(5)) + "</h1></body></html>");
			return Reply.Text(404, "not found: " + path);
		}
	}

	// One HTTP answer
	public sealed class Reply
	{
		public int Status = 200;
		public string ContentType;
		public byte[] Body;
		public string Note;

		public static Reply Json(object value, string note = null)
		{
			return new Reply { ContentType = "application/json", Body = Encoding.UTF8.GetBytes(GameServer.Json.Write(value)), Note = note };
		}
		public static Reply Text(int status, string text) { return new Reply { Status = status, ContentType = "text/plain; charset=utf-8", Body = Encoding.UTF8.GetBytes(text) }; }
		public static Reply Html(string html) { return new Reply { ContentType = "text/html; charset=utf-8", Body = Encoding.UTF8.GetBytes(html) }; }
		public static Reply Bytes(string contentType, byte[] body) { return new Reply { ContentType = contentType, Body = body }; }
	}

	public sealed class NeighborSeed
	{
		public int Pid;
		public string Name;
		public int Rank = 100;
		public int Camp = 1;
		public int Crowns;
		public int LeaderId = 1;
	}

	public sealed class MailSeed
	{
		public string Subject;
		public string Body;
		public int Type;                    // 0: topics, 1: data, 2: present (attachment)
		public int[] Drops;                 // attachment drops (red, blue, green, yellow, purple, rainbow)
		public int AwardId;                 // attachment drop award (daid), 0 = none
	}

	public sealed class PxMonsterCode
	{
		public string Code;
		public int MonsterId;
		public DateTime Begin = new DateTime(2020, 1, 1);
		public DateTime Finish = new DateTime(2099, 12, 31);
	}
}
