// Stand-in for the game's server: the API actions the game's ApiCatalog calls, the base and settings JSON, the content files.
// Protocol (as the game's app.web.api layer speaks it):
//   GET {api}{action}?aid={apiId}&pid=...&...   answer: JSON with "res" (0 = no error, else ApiError.ResponseCode) and the fields of pr_xxx.Response
//   pr_login (aid 1, unsigned): uuid (32 hex), ver [, psid, ppid: link to that PAD player]  ->  id, ak, time (yyMMddHHmmss), sk = base64 AES-256-CBC(sk, key = uuid, iv = ak[0..16]), mver
//   every other action is signed: headers X-Radar-Ak = ak, X-Radar-Ts = unix time,
//   X-Radar-Sig = Signature.calculate(action + "?" + query + "\n" + ts, sk) = base64(lowercase hex(HMAC-SHA256));
//   a bad or stale signature answers 701 (API認証エラー), a pid that is not the key's answers 3, a bad parameter 1.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Security.Cryptography;
using System.Text;

namespace GameServer
{
	public sealed partial class Server
	{
		readonly Dictionary<int, Player> _players = new Dictionary<int, Player>();
		readonly Dictionary<string, Player> _byUuid = new Dictionary<string, Player>();
		readonly Dictionary<string, Player> _byAk = new Dictionary<string, Player>();

		public IReadOnlyCollection<Player> Players { get { lock (_lock) return _players.Values.ToList(); } }
		public Player FindPlayer(int pid) { lock (_lock) return _players.TryGetValue(pid, out var p) ? p : null; }

		// an answer with an error code
		sealed class Refused : Exception
		{
			public readonly int Code;
			public Refused(int code, string message = null) : base(message) { Code = code; }
		}

		static DateTime Now { get { return DateTime.Now; } }   // server time (local, as the game parses yyMMddHHmmss)
		static string Time(DateTime t) { return t.ToString("yyMMddHHmmss", CultureInfo.InvariantCulture); }
		static DateTime ParseTime(string s) { return DateTime.ParseExact("20" + s, "yyyyMMddHHmmss", CultureInfo.InvariantCulture); }
		static long Unix(DateTime t) { return (long)(t.ToUniversalTime() - new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc)).TotalSeconds; }
		static DateTime PeriodStart(DateTime t) { return t.AddHours(-4).Date.AddHours(4); }      // the game's day starts at 04:00
		static string PeriodId(DateTime start) { return start.ToString("yyMMdd", CultureInfo.InvariantCulture); }

		static uint Hash(string s)
		{
			uint h = 2166136261;
			foreach (var c in Encoding.UTF8.GetBytes(s)) { h ^= c; h *= 16777619; }
			return h;
		}
		static Random Rand(string seed) { return new Random((int)(Hash(seed) & 0x7FFFFFFF)); }

		object BaseJson()
		{
			return new
			{
				res = 0, api = ApiUrl, apiflg = "", prpj = SettingsJsonUrl, imdl = ImageUrl, thdl = ThumbnailUrl,
				ver = AppVersion, surl = StoreUrl, mmsg = Maintenance ? MaintenanceMessage : "", rs = RetrySeconds,
			};
		}

		object SettingsJson()
		{
			return new
			{
				res = 0,
				other = new object[]
				{
					new { name = "おしらせ", link = "--おしらせ--", tag = "", param = "" },
					new { name = "メール", link = "--メール--", tag = "", param = "" },
					new { name = "オプション", link = "--オプション--", tag = "", param = "" },
					new { name = "ヘルプ", link = WebUrl + "help?lang=ja", tag = "", param = "" },   // the others menu opens http://, https:// and ihttp:// links
					new { name = "利用規約", link = "http://" + WebHost + "/www/terms", tag = "利用規約", param = "" },
					new { name = "プライバシーポリシー", link = "http://" + WebHost + "/www/privacy", tag = "プライバシーポリシー", param = "" },
					new { name = "キャンペーン", link = "--dialog--", tag = "", param = "title:=キャンペーン開催中&message:=期間中はドロップが出やすくなります。" },
					new { name = "サポート", link = "--サポート--", tag = "", param = WebUrl + "support" },
					new { name = "パズドラ連動", link = "--パズドラ連動--", tag = "", param = "" },
					new
					{
						name = "その他", link = "", tag = "", param = "",
						children = new object[]
						{
							new { name = "データ修復", link = "--データ修復--", tag = "", param = "" },
							new { name = "タイトルへ戻る", link = "--タイトルへ戻る--", tag = "", param = "" },
						},
					},
				},
				banners = new object[]
				{
					new { img = ImageUrl + "banner/1.png", link = WebUrl + "news/1" },
					new { img = ImageUrl + "banner/2.png", link = WebUrl + "news/2" },
				},
				ng_list = new object[] { new { app = "com.example.fakegps", stat = "1" } },
				settings = new object[] { new { key = "データ修復", value = DataRepair ? "true" : "false" } },
			};
		}

		Reply Content(string path)
		{
			if (path.StartsWith("BatchDownloadList.json")) return Reply.Json(new { pathList = Master.ContentPaths() });
			if (path.EndsWith(".png")) return Images.Png(path);
			if (path.EndsWith(".jpg") || path.EndsWith(".jpeg")) return Reply.Bytes("image/jpeg", Images.BlankJpeg(128, 128));
			return Reply.Text(404, "not found: " + path);
		}

		static readonly Dictionary<string, int> ApiIds = new Dictionary<string, int>
		{
			{ "pr_login", 1 }, { "pr_get_player_data", 2 }, { "pr_treasure_search", 3 }, { "pr_get_drop", 4 }, { "pr_exchange_drop", 5 },
			{ "pr_get_treasure", 6 }, { "pr_get_user_mails", 7 }, { "pr_get_user_mail", 8 }, { "pr_delete_user_mail", 9 },
			{ "pr_get_user_mail_item", 10 }, { "pr_near_user_search", 11 }, { "pr_using_near_user", 12 }, { "pr_download_drop_award", 14 },
			{ "pr_download_treasure_award", 15 }, { "pr_get_maps", 16 }, { "pr_download_card_data", 17 }, { "pr_download_wallpaper", 18 },
			{ "pr_get_near_user", 19 }, { "pr_get_beacon_treasure", 21 }, { "pr_download_beacon_data", 22 }, { "pr_get_px_codes", 23 },
			{ "pr_get_px_code", 24 }, { "pr_download_monster_data", 25 }, { "pr_get_monster", 26 }, { "pr_get_px_monster", 27 },
			{ "pr_download_acv_data", 28 }, { "pr_get_acvs", 29 }, { "pr_get_acv_awards", 30 },
		};

		Reply Api(string action, string query, Dictionary<string, string> headers)
		{
			var p = new Dictionary<string, string>();
			foreach (var pair in query.Split('&'))
			{
				if (pair.Length == 0) continue;
				int eq = pair.IndexOf('=');
				if (eq < 0) p[pair] = ""; else p[pair.Substring(0, eq)] = pair.Substring(eq + 1);
			}
			try
			{
				if (Maintenance) throw new Refused(99, MaintenanceMessage);
				if (!ApiIds.TryGetValue(action, out var aid) || !p.TryGetValue("aid", out var given) || given != aid.ToString()) throw new Refused(1, "unknown action " + action);
				if (action == "pr_login") return Reply.Json(Login(p), "login");
				var player = Authenticate(action, query, p, headers);
				if (action == "pr_download_wallpaper") return Wallpaper(player, p);
				return Reply.Json(Handle(action, player, p), "pid=" + player.Pid);
			}
			catch (Refused refused)
			{
				return Reply.Json(new { res = refused.Code, msg = refused.Message ?? "" }, "res=" + refused.Code + " " + refused.Message);
			}
		}

		Player Authenticate(string action, string query, Dictionary<string, string> p, Dictionary<string, string> headers)
		{
			headers.TryGetValue("X-Radar-Ak", out var ak);
			headers.TryGetValue("X-Radar-Ts", out var ts);
			headers.TryGetValue("X-Radar-Sig", out var sig);
			if (ak == null || !_byAk.TryGetValue(ak, out var player)) throw new Refused(701, "unknown key");
			if (!long.TryParse(ts, out var unix) || Math.Abs(unix - Unix(Now)) > 3600) throw new Refused(701, "stale time stamp");
			if (sig != Sign(action + "?" + query + "\n" + ts, player.Sk)) throw new Refused(701, "bad signature");
			if (!p.TryGetValue("pid", out var pid) || pid != player.Pid.ToString()) throw new Refused(3, "pid is not the key's");
			return player;
		}

		// = app.web.api.Signature.calculate
		public static string Sign(string text, string key)
		{
			using (var hmac = new HMACSHA256(Encoding.UTF8.GetBytes(key)))
			{
				var hex = Convert.ToHexString(hmac.ComputeHash(Encoding.UTF8.GetBytes(text))).ToLowerInvariant();
				return Convert.ToBase64String(Encoding.UTF8.GetBytes(hex));
			}
		}

		// = app.web.api.AES.Encrypt (AES-256-CBC, PKCS7, base64)
		public static string Encrypt(string text, string key, string iv)
		{
			using (var aes = Aes.Create())
			{
				aes.Key = Encoding.UTF8.GetBytes(key);
				aes.IV = Encoding.UTF8.GetBytes(iv);
				return Convert.ToBase64String(aes.EncryptCbc(Encoding.UTF8.GetBytes(text), aes.IV, PaddingMode.PKCS7));
			}
		}

		static string Need(Dictionary<string, string> p, string name)
		{
			if (!p.TryGetValue(name, out var value) || value.Length == 0) throw new Refused(1, "missing " + name);
			return value;
		}
		static int NeedInt(Dictionary<string, string> p, string name)
		{
			if (!int.TryParse(Need(p, name), NumberStyles.Integer, CultureInfo.InvariantCulture, out var value)) throw new Refused(1, "bad " + name);
			return value;
		}
		static int[] DropList(string text)
		{
			var drops = new int[6];
			if (string.IsNullOrEmpty(text)) return drops;
			var parts = text.Split(',');
			for (int i = 0; i < parts.Length && i < 6; i++)
				if (!int.TryParse(parts[i].Trim(), out drops[i]) || drops[i] < 0) throw new Refused(1, "bad drops " + text);
			return drops;
		}

		object Login(Dictionary<string, string> p)
		{
			var uuid = Need(p, "uuid");
			if (uuid.Length != 32 || !uuid.All(Uri.IsHexDigit)) throw new Refused(1, "bad uuid");
			p.TryGetValue("ver", out var ver);
			if (MinimumAppVersion != null && (!Version.TryParse(ver, out var version) || version < new Version(MinimumAppVersion)))
				throw new Refused(31, "最新のアプリに更新してください。");
			if (!_byUuid.TryGetValue(uuid, out var player)) player = NewPlayer(uuid);
			// パズドラ連動: the uuid's account becomes the PAD player's, whose pid is the ppid
			if (p.ContainsKey("ppid"))
			{
				Need(p, "psid");
				var pad = NeedInt(p, "ppid");
				if (_players.TryGetValue(pad, out var linked)) player = _byUuid[uuid] = linked;
				else { _players.Remove(player.Pid); player.Pid = pad; _players[pad] = player; }
				Log("GameServer: " + uuid + " linked to PAD player " + pad);
			}
			if (player.Ak != null) _byAk.Remove(player.Ak);
			player.Ak = RandomNumberGenerator.GetHexString(32, true);
			player.Sk = RandomNumberGenerator.GetHexString(32, true);
			_byAk[player.Ak] = player;
			return new
			{
				res = 0, id = player.Pid, ak = player.Ak, time = Time(Now), sk = Encrypt(player.Sk, uuid, player.Ak.Substring(0, 16)),
				mver = new { cardVersion = Master.Version, dropAwardsVersion = Master.Version, treasureAwardsVersion = Master.Version, beaconDataVersion = Master.Version, monstersVersion = Master.Version, achievementsVersion = Master.Version },
			};
		}

		Player NewPlayer(string uuid)
		{
			var player = new Player { Pid = (Guests ? 1000000001 : 100000001) + _players.Count };
			player.Name = "プレイヤー" + (player.Pid % 10000).ToString("D4");
			player.Leader = new long[] { 1 + player.Pid % Master.Monsters.Length, 10, 0, 0, 0 };
			player.Drops = (int[])StartDrops.Clone();
			player.NextSearch = player.NextNeighborSearch = Now;
			_players[player.Pid] = player;
			_byUuid[uuid] = player;
			AddMail(player, new MailSeed { Subject = "ようこそ", Body = "レーダーへようこそ！サーチしてドロップを集めよう。", Type = 0 });
			AddMail(player, new MailSeed { Subject = "はじめてのプレゼント", Body = "ドロップをプレゼントします。", Type = 2, Drops = new[] { 3, 3, 3, 3, 3, 0 } });
			foreach (var mail in ExtraMails) AddMail(player, mail);
			foreach (var seed in ExtraNeighbors)
				player.Neighbors.Add(new Player.Neighbor { Pid = seed.Pid, Name = seed.Name, Rank = seed.Rank, Camp = seed.Camp, Crowns = seed.Crowns, Leader = new long[] { seed.LeaderId, 50, 0, 0, 0 } });
			foreach (var stype in ExtraPxStampTypes) AddPxCode(player, stype, "seed" + stype);
			foreach (var m in StartMonsters) player.Monsters[m.Key] = m.Value;
			Log("GameServer: new player " + player.Pid);
			return player;
		}

		void AddMail(Player player, MailSeed seed)
		{
			var mid = player.NextMailId++;
			player.Mails[mid] = new Player.Mail { Mid = mid, Subject = seed.Subject, Body = seed.Body, Type = seed.Type, Date = Time(Now), Drops = seed.Drops, AwardId = seed.AwardId };
		}

		Player.PxCode AddPxCode(Player player, int stype, string salt)
		{
			var code = new Player.PxCode { StampType = stype, Code = "PX" + Hash(player.Pid + "/" + salt).ToString("X8"), Got = Now, Expires = Now.AddDays(7) };
			player.PxCodes.RemoveAll(c => c.StampType == stype);
			player.PxCodes.Add(code);
			return code;
		}

		object Handle(string action, Player player, Dictionary<string, string> p)
		{
			switch (action)
			{
				case "pr_get_player_data": return PlayerData(player);
				case "pr_treasure_search": return Search(player, p);
				case "pr_get_drop": return GetDrop(player, p);
				case "pr_get_maps": return Maps(player, p);
				case "pr_get_treasure": return GetTreasure(player, p, false);
				case "pr_get_beacon_treasure": return GetTreasure(player, p, true);
				case "pr_get_monster":
				{
					var mid = NeedInt(p, "mid");
					if (!player.AppearedMonsters.Remove(mid)) throw new Refused(1, "monster " + mid + " did not appear");
					var caught = CatchMonster(player, mid);
					return new { res = 0, mon = caught.mon, gaas = caught.gaas };
				}
				case "pr_exchange_drop": return Exchange(player, p);
				case "pr_get_user_mails":
					return new { res = 0, mails = player.Mails.Values.ToDictionary(m => m.Mid.ToString(), m => new { subject = m.Subject, fav = 0, offered = m.Offered, date = m.Date, type = m.Type }) };
				case "pr_get_user_mail":
				{
					var mail = FindMail(player, p);
					mail.Offered = Math.Max(mail.Offered, 1);
					return new { res = 0, body = mail.Body };
				}
				case "pr_get_user_mail_item": return MailItem(player, FindMail(player, p));
				case "pr_delete_user_mail":
				{
					if (p.TryGetValue("all", out var all) && all == "1") player.Mails.Clear();
					else player.Mails.Remove(FindMail(player, p).Mid);
					return new { res = 0, mcnt = player.Mails.Count };
				}
				case "pr_get_near_user": return new { res = 0, users = player.Neighbors.Select(UserJson).ToList() };
				case "pr_near_user_search": return NeighborSearch(player);
				case "pr_using_near_user": return UseNeighbor(player, p);
				case "pr_get_px_codes":
					return new { res = 0, px_codes = player.PxCodes.Where(c => c.Expires > Now).Select(c => new { stamp_type = c.StampType, getting_at = Time(c.Got), expired_at = Time(c.Expires) }).ToList() };
				case "pr_get_px_code":
				{
					var stype = NeedInt(p, "stype");
					var code = player.PxCodes.FirstOrDefault(c => c.StampType == stype && c.Expires > Now) ?? throw new Refused(1, "no code for " + stype);
					return new { res = 0, qrv = 2, px_code = code.Code };
				}
				case "pr_get_px_monster":
				{
					var text = Need(p, "code");
					var code = PxMonsterCodes.FirstOrDefault(c => c.Code == text) ?? throw new Refused(1, "unknown code");
					if (player.UsedScanCodes.Contains(code.Code)) throw new Refused(713, "used");
					if (Now < code.Begin || Now > code.Finish) throw new Refused(714, "out of date");
					player.UsedScanCodes.Add(code.Code);
					var caught = CatchMonster(player, code.MonsterId);
					return new { res = 0, mon = caught.mon, mid = code.MonsterId, gaas = caught.gaas };
				}
				case "pr_get_acvs": return new { res = 0, acv = player.Achievements.ToDictionary(a => a.Key.ToString(), a => a.Value) };
				case "pr_get_acv_awards": return new { res = 0, daopids = player.Unlocked.OrderBy(d => d).ToList(), combob = ComboBonus(player) };
				case "pr_download_card_data": return new { res = 0, v = Master.Version, cards = Master.Cards() };
				case "pr_download_drop_award":
					return new
					{
						res = 0,
						wallpapers = AwardsJson(Master.AwardKind.Wallpaper), dungeons = AwardsJson(Master.AwardKind.Dungeon), monsters = AwardsJson(Master.AwardKind.Monster),
					};
				case "pr_download_treasure_award":
					return new { res = 0, taward = Master.TreasureAwards.Select(a => new object[] { a.Seq, a.ImageId, a.EventType, a.Taid, a.Treasures, a.Name, a.Begin, a.Finish, a.Listup }).ToList() };
				case "pr_download_beacon_data": return new { res = 0, beacons = Master.Beacons };
				case "pr_download_monster_data": return new { res = 0, monsters = Master.Monsters.Select(m => new { id = m.Id, nm = m.Name, ma = m.Attribute, st = m.Stars, rt = m.Rarity }).ToList() };
				case "pr_download_acv_data":
					return new
					{
						res = 0,
						mb = Master.Achievements.Select(a => new { id = a.Id, title = a.Title, seq = a.Seq, cond = a.Cond, cond_max = a.Max, awd_txt = a.AwardText, acv_txt = a.Text, rel_id_list = a.Requires, begin_at = Master.Always, finish_at = Master.Forever, reset_flg = 0 }).ToList(),
					};
			}
			throw new Refused(1, "unknown action " + action);
		}

		static List<object> AwardsJson(Master.AwardKind kind)
		{
			return Master.DropAwards.Where(a => a.Kind == kind)
				.Select(a => (object)new { daid = a.Daid, seq = a.Seq, op = a.Locked ? 1 : 0, imgid = a.Daid, drops = a.Drops, name = a.Name, begin = a.Begin, finish = a.Finish }).ToList();
		}

		object PlayerData(Player player)
		{
			var today = PeriodStart(Now);
			if (player.DistanceDay != today) { player.DistanceDay = today; player.Distance = 0; }
			var mons = new List<object>();
			foreach (var m in player.Monsters)
				for (int i = 0; i < m.Value; i++) mons.Add(new { muid = m.Key * 1000 + i, mid = m.Key });
			return new
			{
				res = 0, name = player.Name, lv = player.Rank, crown = player.Crowns, camp = player.Camp, lc = player.Leader,
				drop = player.Drops, tre = Stamps(player), gtre = player.GotMapIds.Where(id => id.Substring(1, 6) == PeriodId(today)).ToList(),
				daward = player.Exchanged.OrderBy(d => d).ToList(), daopids = player.Unlocked.OrderBy(d => d).ToList(),
				acv = player.Achievements.ToDictionary(a => a.Key.ToString(), a => a.Value), mons, combob = ComboBonus(player),
				dist = (int)player.Distance, mcnt = player.Mails.Count,
				mes = "レーダーのおしらせです。", smes = "今日もサーチしてドロップを集めよう！", nsmes = "日付が変わりました。タイトルに戻ってください。",
				ts_time = Time(Max(player.NextSearch, Now)), nus_time = Time(Max(player.NextNeighborSearch, Now)),
				wwd = 100, wws = 10, bdd = 2, mmax = MonsterMax,
			};
		}

		static DateTime Max(DateTime a, DateTime b) { return a > b ? a : b; }
		static Dictionary<string, int> Stamps(Player player) { return player.Stamps.ToDictionary(s => s.Key.ToString(), s => s.Value); }
		static int[] ComboBonus(Player player) { var bonus = player.Achieved.Contains(2) ? 2 : 1; return new[] { bonus, bonus, bonus, bonus, bonus, bonus }; }

		// counts an action for the achievements; answers the ids achieved now
		List<int> Progress(Player player, string cond)
		{
			var achieved = new List<int>();
			foreach (var a in Master.Achievements.Where(a => a.Cond == cond && a.Requires.All(player.Achieved.Contains)))
			{
				player.Achievements[a.Id] = player.Achievements.GetValueOrDefault(a.Id) + 1;
				if (player.Achievements[a.Id] >= a.Max && player.Achieved.Add(a.Id))
				{
					achieved.Add(a.Id);
					player.Unlocked.UnionWith(a.Unlocks);
				}
			}
			return achieved;
		}

		(object mon, List<int> gaas) CatchMonster(Player player, int mid)
		{
			if (Master.Monsters.All(m => m.Id != mid)) throw new Refused(1, "unknown monster " + mid);
			object mon = null;
			var count = player.Monsters.GetValueOrDefault(mid);
			if (count < MonsterMax)
			{
				player.Monsters[mid] = count + 1;
				mon = new { muid = player.NextMonsterUid++, mid };
			}
			var gaas = Progress(player, "monster");
			return (mon, gaas);
		}

		static readonly string Base32 = "0123456789bcdefghjkmnpqrstuvwxyz";
		static bool IsGeohash(string s) { return s.Length > 0 && s.Length <= 12 && s.All(c => Base32.IndexOf(c) >= 0); }
		static List<string> Geos(Dictionary<string, string> p)
		{
			var geos = Need(p, "geos").Split(',').Where(g => g.Length > 0).ToList();
			if (geos.Count == 0 || !geos.All(IsGeohash)) throw new Refused(1, "bad geos");
			return geos;
		}

		static (double lat, double lon) Decode(string geohash)
		{
			double latMin = -90, latMax = 90, lonMin = -180, lonMax = 180;
			bool even = true;
			foreach (var c in geohash)
			{
				int bits = Base32.IndexOf(c);
				for (int b = 4; b >= 0; b--)
				{
					bool on = ((bits >> b) & 1) == 1;
					if (even) { var mid = (lonMin + lonMax) / 2; if (on) lonMin = mid; else lonMax = mid; }
					else { var mid = (latMin + latMax) / 2; if (on) latMin = mid; else latMax = mid; }
					even = !even;
				}
			}
			return ((latMin + latMax) / 2, (lonMin + lonMax) / 2);
		}

		static double Metres(double lat1, double lon1, double lat2, double lon2)
		{
			const double r = 6371000;
			double dLat = (lat2 - lat1) * Math.PI / 180, dLon = (lon2 - lon1) * Math.PI / 180;
			double a = Math.Sin(dLat / 2) * Math.Sin(dLat / 2) + Math.Cos(lat1 * Math.PI / 180) * Math.Cos(lat2 * Math.PI / 180) * Math.Sin(dLon / 2) * Math.Sin(dLon / 2);
			return 2 * r * Math.Asin(Math.Sqrt(a));
		}

		// サーチ: drops and monsters computed from the tiles sent, the player and the count of searches
		object Search(Player player, Dictionary<string, string> p)
		{
			// the energy is full at NextSearch (ts_time); each search spends a quarter of an hour, and four are charged
			if (player.NextSearch > Now.AddMinutes(SearchMinutes * 3)) throw new Refused(702, "energy full at " + Time(player.NextSearch));
			var geos = Geos(p);
			p.TryGetValue("ntdrops", out var ntdrops);
			var carried = DropList(ntdrops).Sum();
			var spot = string.Join(",", geos.OrderBy(g => g, StringComparer.Ordinal));
			var ap = spot != player.LastSearchSpot || (Now - player.LastSearch).TotalMinutes >= SameSpotMinutes ? 1 : 0;
			player.SearchCount++;
			var r = Rand(spot + "#" + player.Pid + "#" + player.SearchCount);
			var count = Math.Max(1, 4 + r.Next(5) - carried);
			if (ap == 0) count = Math.Max(1, count / 2);
			var drops = new int[6];
			for (int i = 0; i < count; i++) drops[r.Next(16) == 0 ? 5 : r.Next(5)]++;
			var monsters = new List<int>();
			for (int i = r.Next(3); i > 0; i--) monsters.Add(Master.Monsters[Math.Min(r.Next(Master.Monsters.Length), r.Next(Master.Monsters.Length))].Id);
			player.AppearedMonsters.UnionWith(monsters);

			var center = geos[geos.Count / 2];
			var (lat, lon) = Decode(center);
			var today = PeriodStart(Now);
			if (player.DistanceDay != today) { player.DistanceDay = today; player.Distance = 0; }
			if (!double.IsNaN(player.LastLatitude)) player.Distance += Metres(player.LastLatitude, player.LastLongitude, lat, lon);
			player.LastLatitude = lat; player.LastLongitude = lon;
			player.LastGeo = center;
			player.LastSearchSpot = spot;
			player.LastSearch = Now;
			player.NextSearch = Max(player.NextSearch, Now).AddMinutes(SearchMinutes);
			Progress(player, "search");
			return new { res = 0, drop = drops, ap, apmon = monsters, ts_time = Time(player.NextSearch) };
		}

		// ドロップ取得: the order string of the drops taken ('0'..'5' a drop of that type, ',' ends a combo);
		// from the fifth drop of a combo on, each type taken gets one bonus drop when the combo ends
		object GetDrop(Player player, Dictionary<string, string> p)
		{
			p.TryGetValue("drops", out var order);
			int combo = 0;
			var bonus = new HashSet<int>();
			foreach (var c in order ?? "")
			{
				if (c == ',')
				{
					foreach (var type in bonus) AddDrop(player, type);
					combo = 0;
					bonus.Clear();
					continue;
				}
				if (c < '0' || c > '5') throw new Refused(1, "bad drops " + order);
				AddDrop(player, c - '0');
				if (++combo >= ComboBonusCount) bonus.Add(c - '0');
			}
			return new { res = 0, drop = player.Drops };
		}

		static void AddDrop(Player player, int type) { player.Drops[type] = Math.Min(99, player.Drops[type] + 1); }

		sealed class Treasure { public string MapId; public char Kind; public int Stype; public string Geo; public string Option = ""; public DateTime Begin, Finish; }

		// the treasures of one tile in one period (kinds: n normal, e event, b beacon, p PAD X code)
		static List<Treasure> TreasuresOf(string tile, DateTime period)
		{
			var id = PeriodId(period);
			var r = Rand("treasure#" + tile + "#" + id);
			var list = new List<Treasure>();
			Func<char, int, int, Treasure> make = (kind, i, stype) =>
			{
				var geo = tile;
				while (geo.Length < Math.Max(tile.Length + 3, 8)) geo += Base32[r.Next(32)];
				return new Treasure { MapId = kind + id + "-" + tile + "-" + i, Kind = kind, Stype = stype, Geo = geo, Begin = period, Finish = period.AddDays(1) };
			};
			var normal = Master.StampTypes(0);
			for (int i = 16 + r.Next(16); i > 0; i--) list.Add(make('n', i, normal[r.Next(normal.Length)]));
			if (r.Next(4) == 0) list.Add(make('e', 0, Master.StampTypes(1)[0]));
			if (r.Next(8) == 0)
			{
				var beacon = make('b', 0, Master.StampTypes(2)[0]);
				beacon.Option = Master.BeaconUuid + "|1|" + (1 + r.Next(100));
				list.Add(beacon);
			}
			if (r.Next(8) == 0) list.Add(make('p', 0, Master.StampTypes(3)[0]));
			return list;
		}

		object Maps(Player player, Dictionary<string, string> p)
		{
			var geos = Geos(p);
			var period = PeriodStart(Now);
			var now = geos.SelectMany(g => TreasuresOf(g, period)).Where(t => !player.GotMapIds.Contains(t.MapId)).ToList();
			var next = geos.SelectMany(g => TreasuresOf(g, period.AddDays(1))).Where(t => t.Kind == 'n').ToList();
			foreach (var t in now.Where(t => t.Kind == 'b')) Log("GameServer: beacon treasure " + t.MapId + " at " + t.Geo + ", beacon " + t.Option);
			Func<Treasure, object> normal = t => new object[] { t.MapId, t.Stype, t.Geo };
			Func<Treasure, object> timed = t => new object[] { t.MapId, t.Stype, t.Geo, Time(t.Begin), Time(t.Finish) };
			return new
			{
				res = 0,
				ntime = Time(period.AddDays(1)), ntre = now.Where(t => t.Kind == 'n').Select(normal).ToList(),
				nntime = Time(period.AddDays(2)), nntre = next.Select(normal).ToList(),
				etre = now.Where(t => t.Kind == 'e').Select(timed).ToList(),
				ebtre = now.Where(t => t.Kind == 'b').Select(t => new object[] { t.MapId, t.Stype, t.Geo, Time(t.Begin), Time(t.Finish), t.Option, "ビーコントレジャー" }).ToList(),
				pxtre = now.Where(t => t.Kind == 'p').Select(timed).ToList(),
			};
		}

		object GetTreasure(Player player, Dictionary<string, string> p, bool beacon)
		{
			var mapId = Need(p, "map_id");
			var stype = NeedInt(p, "stype");
			var parts = mapId.Length > 7 ? mapId.Substring(1).Split('-') : new string[0];
			if (parts.Length != 3 || !IsGeohash(parts[1])) throw new Refused(707, "no treasure " + mapId);
			var period = PeriodStart(Now);
			if (parts[0] != PeriodId(period)) throw new Refused(712, "treasure " + mapId + " is not of this period");
			var treasure = TreasuresOf(parts[1], period).FirstOrDefault(t => t.MapId == mapId);
			if (treasure == null) throw new Refused(707, "no treasure " + mapId);
			if (treasure.Stype != stype) throw new Refused(712, "stamp type " + stype + " is not the treasure's");
			if (beacon != (treasure.Kind == 'b')) throw new Refused(707, "beacon treasure mismatch");
			if (beacon)
			{
				var id = Need(p, "buuid") + "|" + Need(p, "major") + "|" + Need(p, "minor");
				if (!treasure.Option.Split('&').Any(o => string.Equals(o, id, StringComparison.OrdinalIgnoreCase))) throw new Refused(707, "beacon " + id + " is not the treasure's");
			}
			if (!player.GotMapIds.Add(mapId)) throw new Refused(707, "already taken " + mapId);
			var award = Master.Treasure(stype);
			var stamps = player.Stamps.GetValueOrDefault(stype) + 1;
			var ga = 0;
			if (stamps >= award.Treasures) { ga = 1; stamps = 0; }
			player.Stamps[stype] = stamps;
			var expiredAt = "";
			if (treasure.Kind == 'p') expiredAt = Time(AddPxCode(player, stype, mapId).Expires);
			Progress(player, "treasure");
			return new { res = 0, tre = Stamps(player), ga, expired_at = expiredAt };
		}

		object Exchange(Player player, Dictionary<string, string> p)
		{
			var daid = NeedInt(p, "daid");
			var award = Master.DropAwards.FirstOrDefault(a => a.Daid == daid) ?? throw new Refused(1, "no award " + daid);
			if (award.Locked && !player.Unlocked.Contains(daid)) throw new Refused(1, "award " + daid + " is locked");
			if (player.Exchanged.Contains(daid)) throw new Refused(704, "exchanged");
			if (Now < ParseTime(award.Begin) || Now > ParseTime(award.Finish)) throw new Refused(705, "out of period");
			if (!DropList(Need(p, "price")).SequenceEqual(award.Drops)) throw new Refused(710, "price is " + string.Join(",", award.Drops));
			for (int i = 0; i < 6; i++) if (player.Drops[i] < award.Drops[i]) throw new Refused(706, "drops short");
			for (int i = 0; i < 6; i++) player.Drops[i] -= award.Drops[i];
			player.Exchanged.Add(daid);
			Progress(player, "exchange");
			return new { res = 0, drop = player.Drops, daward = player.Exchanged.OrderBy(d => d).ToList() };
		}

		Reply Wallpaper(Player player, Dictionary<string, string> p)
		{
			var daid = NeedInt(p, "daid");
			var award = Master.DropAwards.FirstOrDefault(a => a.Daid == daid && a.Kind == Master.AwardKind.Wallpaper);
			if (award == null || !player.Exchanged.Contains(daid)) throw new Refused(1, "wallpaper " + daid + " not exchanged");
			return new Reply { ContentType = "image/jpeg", Body = Images.BlankJpeg(72, 128), Note = "wallpaper " + daid };
		}

		Player.Mail FindMail(Player player, Dictionary<string, string> p)
		{
			var mid = NeedInt(p, "mid");
			return player.Mails.TryGetValue(mid, out var mail) ? mail : throw new Refused(30, "no mail " + mid);
		}

		object MailItem(Player player, Player.Mail mail)
		{
			if (mail.Type < 2) throw new Refused(1, "mail " + mail.Mid + " has no attachment");
			if (mail.Offered == 2) throw new Refused(709, "received");
			var add = mail.Drops ?? new int[6];
			for (int i = 0; i < 6 && i < add.Length; i++) if (player.Drops[i] + add[i] > 99) throw new Refused(708, "too many drops");
			for (int i = 0; i < 6 && i < add.Length; i++) player.Drops[i] += add[i];
			if (mail.AwardId != 0) player.Exchanged.Add(mail.AwardId);
			mail.Offered = 2;
			return new { res = 0, drop = player.Drops, daward = player.Exchanged.OrderBy(d => d).ToList() };
		}

		static object UserJson(Player.Neighbor n)
		{
			return new { pid = n.Pid, name = n.Name, lv = n.Rank, camp = n.Camp, crown = n.Crowns, lc = n.Leader, used = n.Used ? 1 : 0, ult = n.UsedLimit };
		}

		static readonly string[] NeighborNames = { "たろう", "はなこ", "じろう", "さくら", "けんた", "ゆい", "だいき", "みさき", "しょう", "あおい" };

		// ちかくの人サーチ: keeps the helpers in use, finds others around the last search spot
		object NeighborSearch(Player player)
		{
			if (Now < player.NextNeighborSearch) throw new Refused(703, "next neighbour search at " + Time(player.NextNeighborSearch));
			player.NeighborSearchCount++;
			var r = Rand("neighbor#" + (player.LastGeo ?? "") + "#" + player.Pid + "#" + player.NeighborSearchCount);
			var list = player.Neighbors.Where(n => n.Used).ToList();
			foreach (var seed in ExtraNeighbors)
				if (list.Count < 10 && list.All(n => n.Pid != seed.Pid))
					list.Add(new Player.Neighbor { Pid = seed.Pid, Name = seed.Name, Rank = seed.Rank, Camp = seed.Camp, Crowns = seed.Crowns, Leader = new long[] { seed.LeaderId, 50, 0, 0, 0 } });
			for (int i = 3 + r.Next(4); i > 0 && list.Count < 10; i--)
			{
				var pid = 200000000 + r.Next(99999999);
				if (pid == player.Pid || list.Any(n => n.Pid == pid)) continue;
				list.Add(new Player.Neighbor
				{
					Pid = pid, Name = NeighborNames[r.Next(NeighborNames.Length)], Rank = 1 + r.Next(500), Camp = 1 + r.Next(3), Crowns = r.Next(20),
					Leader = new long[] { Master.Monsters[r.Next(Master.Monsters.Length)].Id, 1 + r.Next(99), r.Next(100), r.Next(5), 0 },
				});
			}
			player.Neighbors = list;
			player.NextNeighborSearch = Now.AddSeconds(NeighborSearchIntervalSeconds);
			return new { res = 0, nus_time = Time(player.NextNeighborSearch), users = list.Select(UserJson).ToList() };
		}

		object UseNeighbor(Player player, Dictionary<string, string> p)
		{
			var upid = Need(p, "upid");
			var use = NeedInt(p, "use");
			var neighbor = player.Neighbors.FirstOrDefault(n => n.Pid.ToString() == upid) ?? throw new Refused(1, "no neighbour " + upid);
			if (use == 0)
			{
				player.Neighbors.Remove(neighbor);
				return new { res = 0, ult = "" };
			}
			if (!neighbor.Used)
			{
				if (player.Neighbors.Count(n => n.Used) >= 5) throw new Refused(1, "five helpers already");
				neighbor.Used = true;
				neighbor.UsedLimit = Time(PeriodStart(Now).AddDays(1));
				Progress(player, "helper");
			}
			return new { res = 0, ult = neighbor.UsedLimit };
		}
	}
}
