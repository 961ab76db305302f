using System.IO;
using System.Linq;
using app.data;
using achievement = app.scene.maingame.menu.achievement;
using codeScan = app.scene.maingame.menu.codeScan;
using collection = app.scene.maingame.menu.collection;
using Xunit;
using static Game.Tests.Game;

namespace Game.Tests
{
	public class CollectionTests
	{
		/// <summary>
		/// Server.FindPlayer looks the player up by this id, so it has to be the id the server
		/// gives the player a first start creates.
		/// </summary>
		const int Pid = 100000001;

		[Fact]
		public void TheBookShowsTheCollectionWithCountsAndTheLimit()
		{
			// The callback runs before the server starts, so the new player begins with 2 of
			// monster 3 and 9 of monster 12.
			using (var game = new Game(server => { server.StartMonsters[3] = 2; server.StartMonsters[12] = 9; }))
			{
				game.StartToMainMenu();
				game.Footer<collection.Menu>(4);

				var views = UnityEngine.Object.FindObjectsOfType<collection.MonsterView>();
				Assert.Equal(12, views.Length);                                   // the master's monsters, owned or not
				// Only owned monsters have an enabled button, so ids 3 and 12 give 2.
				Assert.Equal(2, views.Count(v => v.GetComponentsInChildren<UnityEngine.UI.Button>().Single().enabled));
				// The counts are sorted so the check does not depend on the order in which the
				// views are found.
				Assert.Equal(new[] { "×2", "×9" }, UnityEngine.Object.FindObjectsOfType<app.scene.maingame.common.CountView>().Select(c => c.GetComponentsInChildren<UnityEngine.UI.Text>().Single().text).OrderBy(t => t));
				foreach (var count in UnityEngine.Object.FindObjectsOfType<app.scene.maingame.common.CountView>())  // 9 = mmax: only that count shows its limit
					Assert.Equal(count.GetComponentsInChildren<UnityEngine.UI.Text>().Single().text == "×9", count.transform.Find("_maxImage").gameObject.activeSelf);
				var rarity = UnityEngine.Object.FindObjectsOfType<collection.RarityAnimation>().Single();   // ヘラ (id 12), the one rare monster owned
				// Game time must pass before the sprite is read, letting the animation set its
				// image.
				game.Run(0.1f);
				Assert.StartsWith("rarity_ssr0", rarity.transform.Find("_image").GetComponent<UnityEngine.UI.Image>().sprite.name);

				game.Tap("MonsterView/_button#0");                                 // ブラキィ (id 3), the first owned
				// Shows searches the engine's tree text, where an object appears as its name
				// followed by " [", so this matches the dialog object itself.
				Assert.True(game.RunUntil(() => game.Shows("モンスター詳細ダイアログ [")), game.Log.ToString());
				Assert.True(game.Shows("\"ブラキィ\""));
				Assert.Equal("drop_green_s_", UnityEngine.Object.FindObjectOfType<collection.MonsterDetailView>().transform.Find("_mainAttributeImage").GetComponent<UnityEngine.UI.Image>().sprite.name);

				// Kept so that, after the book is left, it can be checked whether the engine has
				// destroyed the texture; a destroyed Unity object compares equal to null.
				var atlas = views[0].transform.Find("_image").GetComponent<UnityEngine.UI.Image>().sprite.texture;
				game.Tap("OK");
				game.Footer<app.scene.maingame.menu.others.Menu>(5);
				game.TapRow("その他");
				game.TapRow("タイトルへ戻る");
				// Passes only once the title scene is current and the atlas texture has also been
				// destroyed.
				Assert.True(game.RunUntil(() => game.Scene<app.scene.title.Scene>() != null && atlas == null), "the title keeps the monster atlas\n" + game.Log);
			}
		}

		[Fact]
		public void TheAchievementListShowsTheServersProgressAndStates()
		{
			using (var game = new Game())
			{
				game.StartToMainMenu();
				// These changes are made after the start, so the achievement menu must fetch them
				// from the server when it opens.
				var player = game.Server.FindPlayer(Pid);
				player.Achievements[3] = 1;                                         // モンスターコレクター 1/3
				player.Achievements[1] = 1;                                         // はじめてのサーチ: achieved, opens サーチの達人
				game.Footer<collection.Menu>(4);
				game.Tap("_achievementButton");
				game.Menu<achievement.Menu>();
				// The rows appear only after the server answers, so this waits for all 6 of them.
				Assert.True(game.RunUntil(() => UnityEngine.Object.FindObjectsOfType<achievement.ListViewItem>().Length == 6), game.Log.ToString());

				var rows = UnityEngine.Object.FindObjectsOfType<achievement.ListViewItem>()
					.ToDictionary(r => Text(r, "_title"), r => Text(r, "_progressStatus"));
				Assert.Equal("1/3", rows["モンスターコレクター"]);
				Assert.Equal("達成", rows["はじめてのサーチ"]);
				Assert.Equal("0/10", rows["サーチの達人"]);
				// Exactly one of the six rows has its _shade child active.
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
				// The scan must add monster 7 on the server, and the next line checks that the
				// client's collection also holds it.
				Assert.Equal(1, game.Server.FindPlayer(Pid).Monsters[7]);
				Assert.Equal(1, DataInterface.monsterCollection[7].個数);
				StandIn.DeviceCamera.ImagePath = null;
				game.Tap("OK");
				Assert.True(game.RunUntil(() => !game.DialogOpen));

				game.Back();                                                       // the refreshed book
				Assert.Same(book, game.Menu<collection.Menu>());
				// After Back, the same menu instance is current again, and exactly one monster
				// view has an enabled button.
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
				// With no camera, the scan button leads to this dialog instead of the scan menu.
				StandIn.DeviceCamera.Present = false;
				game.Tap("_codeScanButton");
				Assert.True(game.RunUntil(() => game.Shows("カメラが無い時のダイアログ [")));
				game.Tap("OK");
				StandIn.DeviceCamera.Present = true;

				// This URL does not have the form of the first test's code URL, so the scan ends
				// in the format dialog.
				StandIn.DeviceCamera.ImagePath = QrPng(game.DataPath, "https://example.com/other");
				OpenScan(game);
				Assert.True(game.RunUntil(() => game.Shows("QR未対応フォーマット [")), game.Log.ToString());
				// The code is marked as used on the server before it is scanned, so the server
				// refuses it.
				game.Server.FindPlayer(Pid).UsedScanCodes.Add("PADX-0002-RADAR");
				StandIn.DeviceCamera.ImagePath = QrPng(game.DataPath, "https://codes.example/q/PADX-0002-RADAR");
				game.Tap("OK");                                                    // scans again
				Assert.True(game.RunUntil(() => game.Shows("パズドラXシリアルコード使用済みエラー [")), game.Log.ToString());
				// The refused scan must not add monster 12.
				Assert.False(game.Server.FindPlayer(Pid).Monsters.ContainsKey(12));
			}
		}

		/// <summary>
		/// The scan button first asks for confirmation; Yes opens the scan menu, and this returns
		/// once that menu is current.
		/// </summary>
		static void OpenScan(Game game)
		{
			game.Tap("_codeScanButton");
			game.Tap("Yes");                                                       // コードスキャン確認ダイアログ
			game.Menu<codeScan.Menu>();
		}

		// A QR code of text as a PNG, 4 pixels a module (written by the engine's Texture2D, whose rows go bottom-up).
		static string QrPng(string folder, string text)
		{
			// Width and height 0 let the writer choose its own smallest matrix size.
			var matrix = new ZXing.QrCode.QRCodeWriter().encode(text, ZXing.BarcodeFormat.QR_CODE, 0, 0);
			// Each module becomes a 4 by 4 block, so for example a 33-module matrix gives a 132 by
			// 132 pixel image.
			int scale = 4, w = matrix.Width * scale, h = matrix.Height * scale;
			var pixels = new UnityEngine.Color32[w * h];
			for (int y = 0; y < h; y++)
				for (int x = 0; x < w; x++)
				{
					// A set module is dark, so it is written black (0) and every other module
					// white (255), always fully opaque.
					byte v = matrix[x / scale, y / scale] ? (byte)0 : (byte)255;
					// Row y of the matrix goes to row h-1-y, so y=0 lands in the last row, which
					// the texture treats as its top.
					pixels[(h - 1 - y) * w + x] = new UnityEngine.Color32(v, v, v, 255);
				}
			var texture = new UnityEngine.Texture2D(w, h);
			texture.SetPixels32(pixels);
			// The data folder may not exist yet at this point, so it is created here.
			Directory.CreateDirectory(folder);
			// The name comes from the text's hash, cast to uint so that a negative hash adds no
			// minus sign.
			var path = Path.Combine(folder, "qr" + (uint)text.GetHashCode() + ".png");
			File.WriteAllBytes(path, texture.EncodeToPNG());
			return path;
		}
	}
}
