using System.IO;
using System.IO.Compression;
using System.Linq;
using app.data;
using achievement = app.scene.maingame.menu.achievement;
using codeScan = app.scene.maingame.menu.codeScan;
using collection = app.scene.maingame.menu.collection;
using Xunit;

namespace Game.Tests
{
	public class CollectionTests
	{
		const int Pid = 100000001;

		[Fact]
		public void TheBookShowsTheCollectionWithCountsAndTheLimit()
		{
			using (var game = new Game(server => { server.StartMonsters[3] = 2; server.StartMonsters[12] = 9; }))
			{
				game.StartToMainMenu();
				game.Footer<collection.Menu>(4);

				var views = UnityEngine.Object.FindObjectsOfType<collection.MonsterView>();
				Assert.Equal(12, views.Length);                                   // the master's monsters, owned or not
				Assert.Equal(2, views.Count(v => v.GetComponentsInChildren<UnityEngine.UI.Button>().Single().enabled));
				Assert.Equal(new[] { "×2", "×9" }, UnityEngine.Object.FindObjectsOfType<app.scene.maingame.common.CountView>().Select(c => c.GetComponentsInChildren<UnityEngine.UI.Text>().Single().text).OrderBy(t => t));
				foreach (var count in UnityEngine.Object.FindObjectsOfType<app.scene.maingame.common.CountView>())  // 9 = mmax: only that count shows its limit
					Assert.Equal(count.GetComponentsInChildren<UnityEngine.UI.Text>().Single().text == "×9", count.transform.Find("_maxImage").gameObject.activeSelf);

				game.Tap("MonsterView/_button#0");                                 // ブラキィ (id 3), the first owned
				Assert.True(game.RunUntil(() => game.Shows("モンスター詳細ダイアログ [")), game.Log.ToString());
				Assert.True(game.Shows("\"ブラキィ\""));
			}
		}

		[Fact]
		public void TheAchievementListShowsTheServersProgressAndStates()
		{
			using (var game = new Game())
			{
				game.StartToMainMenu();
				var player = game.Server.FindPlayer(Pid);
				player.Achievements[3] = 1;                                         // モンスターコレクター 1/3
				player.Achievements[1] = 1;                                         // はじめてのサーチ: achieved, opens サーチの達人
				game.Footer<collection.Menu>(4);
				game.Tap("_achievementButton");
				game.Menu<achievement.Menu>();
				Assert.True(game.RunUntil(() => UnityEngine.Object.FindObjectsOfType<achievement.ListViewItem>().Length == 6), game.Log.ToString());

				var rows = UnityEngine.Object.FindObjectsOfType<achievement.ListViewItem>()
					.ToDictionary(r => Text(r, "_title"), r => Text(r, "_progressStatus"));
				Assert.Equal("1/3", rows["モンスターコレクター"]);
				Assert.Equal("達成", rows["はじめてのサーチ"]);
				Assert.Equal("0/10", rows["サーチの達人"]);
				Assert.Equal(1, UnityEngine.Object.FindObjectsOfType<achievement.ListViewItem>().Count(r => r.transform.Find("_shade").gameObject.activeSelf));

				game.TapRow("モンスターコレクター");
				Assert.True(game.RunUntil(() => game.Shows("\"モンスターを3体つかまえる\"")), game.Log.ToString());
			}
		}

		[Fact]
		public void ScanningAQrCodeAddsItsMonsterToTheCollection()
		{
			using (var game = new Game())
			{
				StandIn.DeviceCamera.ImagePath = QrPng(game.DataPath, "https://codes.example/q/PADX-0001-RADAR");
				game.StartToMainMenu();
				var book = game.Footer<collection.Menu>(4);
				OpenScan(game);

				Assert.True(game.RunUntil(() => game.Shows("コード送信処理成功 [")), game.Log.ToString());
				Assert.True(game.Shows("ヒカピィ"));
				Assert.Equal(1, game.Server.FindPlayer(Pid).Monsters[7]);
				Assert.Equal(1, DataInterface.monsterCollection[7].個数);
				StandIn.DeviceCamera.ImagePath = null;
				game.Tap("OK");
				Assert.True(game.RunUntil(() => !game.DialogOpen));

				game.Back();                                                       // the refreshed book
				Assert.Same(book, game.Menu<collection.Menu>());
				Assert.Single(UnityEngine.Object.FindObjectsOfType<collection.MonsterView>(), v => v.GetComponentsInChildren<UnityEngine.UI.Button>().Single().enabled);
			}
		}

		[Fact]
		public void ScanFailuresGiveTheirDialogs()
		{
			using (var game = new Game())
			{
				game.StartToMainMenu();
				game.Footer<collection.Menu>(4);
				StandIn.DeviceCamera.Present = false;
				game.Tap("_codeScanButton");
				Assert.True(game.RunUntil(() => game.Shows("カメラが無い時のダイアログ [")));
				game.Tap("OK");
				StandIn.DeviceCamera.Present = true;

				StandIn.DeviceCamera.ImagePath = QrPng(game.DataPath, "https://example.com/other");
				OpenScan(game);
				Assert.True(game.RunUntil(() => game.Shows("QR未対応フォーマット [")), game.Log.ToString());
				game.Server.FindPlayer(Pid).UsedScanCodes.Add("PADX-0002-RADAR");
				StandIn.DeviceCamera.ImagePath = QrPng(game.DataPath, "https://codes.example/q/PADX-0002-RADAR");
				game.Tap("OK");                                                    // scans again
				Assert.True(game.RunUntil(() => game.Shows("パズドラXシリアルコード使用済みエラー [")), game.Log.ToString());
				Assert.False(game.Server.FindPlayer(Pid).Monsters.ContainsKey(12));
			}
		}

		static void OpenScan(Game game)
		{
			game.Tap("_codeScanButton");
			game.Tap("Yes");                                                       // コードスキャン確認ダイアログ
			game.Menu<codeScan.Menu>();
		}

		static string Text(UnityEngine.Component c, string child) => c.transform.Find(child).GetComponent<UnityEngine.UI.Text>().text;

		// A QR code of text as an 8-bit gray PNG, 4 pixels a module.
		static string QrPng(string folder, string text)
		{
			var matrix = new ZXing.QrCode.QRCodeWriter().encode(text, ZXing.BarcodeFormat.QR_CODE, 0, 0);
			int scale = 4, w = matrix.Width * scale, h = matrix.Height * scale;
			var raw = new MemoryStream();
			for (int y = 0; y < h; y++)
			{
				raw.WriteByte(0);
				for (int x = 0; x < w; x++) raw.WriteByte(matrix[x / scale, y / scale] ? (byte)0 : (byte)255);
			}
			var idat = new MemoryStream();
			using (var z = new ZLibStream(idat, CompressionLevel.Optimal, true)) raw.WriteTo(z);
			var png = new MemoryStream();
			png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 });
			Chunk(png, "IHDR", Be(w).Concat(Be(h)).Concat(new byte[] { 8, 0, 0, 0, 0 }).ToArray());
			Chunk(png, "IDAT", idat.ToArray());
			Chunk(png, "IEND", new byte[0]);
			Directory.CreateDirectory(folder);
			var path = Path.Combine(folder, "qr" + (uint)text.GetHashCode() + ".png");
			File.WriteAllBytes(path, png.ToArray());
			return path;
		}
		static byte[] Be(int v) => new[] { (byte)(v >> 24), (byte)(v >> 16), (byte)(v >> 8), (byte)v };
		static void Chunk(Stream s, string type, byte[] data)
		{
			var body = System.Text.Encoding.ASCII.GetBytes(type).Concat(data).ToArray();
			s.Write(Be(data.Length));
			s.Write(body);
			uint crc = 0xFFFFFFFF;
			foreach (var b in body)
			{
				crc ^= b;
				for (int k = 0; k < 8; k++) crc = (crc & 1) != 0 ? (crc >> 1) ^ 0xEDB88320 : crc >> 1;
			}
			s.Write(Be((int)~crc));
		}
	}
}
