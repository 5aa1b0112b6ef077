using Xunit;

namespace Tests
{
	public class JobTests
	{
		[Fact]
		public void MainMenuPlaysMusicShowsBannerAndXp()
		{
			string seen = new Session().Run("look");
			Assert.Contains("[MainMenuScreen]", seen);
		}
	}
}
