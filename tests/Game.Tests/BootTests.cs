using Xunit;

namespace Game.Tests
{
	public class BootTests
	{
		[Fact]
		public void BootGoesFromTheLogoToTheNotice()
		{
			using (var game = new Game())
			{
				game.Boot();
				Assert.True(game.RunUntil(() => game.Scene<app.scene.notice.Scene>() != null, 8f), game.Log.ToString());
				Assert.Contains("ロゴ画面", game.Log.ToString());
				Assert.Contains("各種確認/完了", game.Log.ToString());
			}
		}
	}
}
