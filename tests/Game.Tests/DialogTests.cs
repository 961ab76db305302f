using app.ui.dialog;
using briteren.framework;
using Xunit;

namespace Game.Tests
{
	// The dialog system: dialogs open one at a time on the overlay, their buttons run their actions, the back key answers them.
	public class DialogTests
	{
		[Fact]
		public void AnOkDialogOpensOnTheOverlayAndItsButtonRunsItsAction()
		{
			using (var game = new Game())
			{
				game.Boot();
				Assert.True(game.RunUntil(() => game.Scene<app.scene.notice.Scene>() != null), game.Log.ToString());
				string tapped = null;
				// Both dialogs are created at once. The second's text must not show until the
				// first is answered.
				var first = OKボタン付きダイアログ.create().setup("一つ目", "タイトル", "本文", () => tapped = "一つ目");
				var second = OKボタン付きダイアログ.create().setup("二つ目", null, "次の本文", () => tapped = "二つ目");
				Assert.True(game.RunUntil(() => StandIn.Engine.FindTappable("OK") != null));
				var tree = StandIn.Engine.Tree();
				Assert.Contains("\"タイトル\"", tree);
				Assert.Contains("\"本文\"", tree);
				Assert.DoesNotContain("次の本文", tree);

				game.Tap("OK");
				Assert.Equal("一つ目", tapped);
				// A destroyed Unity object compares equal to null, so this waits for the first
				// dialog to be gone and the next OK to show.
				Assert.True(game.RunUntil(() => first == null && StandIn.Engine.FindTappable("OK") != null));
				Assert.Contains("次の本文", StandIn.Engine.Tree());
				game.Tap("OK");
				Assert.Equal("二つ目", tapped);
				Assert.True(game.RunUntil(() => second == null && !Managers.overlayManager.dialogManager.isDialogExist()));
			}
		}

		/// <summary>
		/// Open means found, not destroyed (the bool check) and not busy.
		/// </summary>
		static bool IsOpen<T>() where T : Dialog => UnityEngine.Object.FindObjectOfType<T>() is T dialog && dialog && !dialog.isBusy;

		[Fact]
		public void TheBackKeyAnswersTheOpenDialogAsItsCodeSays()
		{
			using (var game = new Game())
			{
				game.Boot();
				Assert.True(game.RunUntil(IsOpen<app.scene.title.request.利用規約同意ダイアログ>), game.Log.ToString());
				game.Back();       // the terms dialog: the back key is its 同意しない, which says agreement is needed
				Assert.True(game.RunUntil(() => UnityEngine.Object.FindObjectOfType<app.scene.title.request.利用規約同意ダイアログ>() == null
					&& IsOpen<OKボタン付きダイアログ>()), game.Log.ToString());
				game.Back();       // that OK dialog has no back action
				// A second of game time would let a late close happen before the check.
				game.Run(1f);
				Assert.True(IsOpen<OKボタン付きダイアログ>());
				game.Tap("OK");
				Assert.True(game.RunUntil(IsOpen<app.scene.title.request.利用規約同意ダイアログ>));
			}
		}
	}
}
