using System;
using System.IO;
using Sce.PlayStation.HighLevel.GameEngine2D;
using Xunit;

namespace PatientZero.Tests
{
	public class StartTests
	{
		[Fact]
		public void MainOnEmptyInputLoadsEveryTextureAndTrack()
		{
			Game.Start();
			Console.SetIn(new StringReader(""));
			AppMain.tiGameBackground = null;
			AppMain.bgmFail = null;

			AppMain.Main(new string[0]);

			Assert.All(new object[] {
				AppMain.tiGameBackground, AppMain.tiTitleBackground, AppMain.tiDigiSplode,
				AppMain.tiBlueBluePill3d, AppMain.tiBlueRedPill3d, AppMain.tiBlueYellowPill3d,
				AppMain.tiRedYellowPill3d, AppMain.tiYellowYellowPill3d, AppMain.tiRedRedPill3d,
				AppMain.bgmAloop, AppMain.bgmAIntro, AppMain.bgmBloop, AppMain.bgmBIntro,
				AppMain.bgmSuccess, AppMain.bgmTitle, AppMain.bgmFail }, Assert.NotNull);
			Assert.Equal("scene LogoScreen\n", Game.Screen.Replace("\r", ""));
		}
	}
}
