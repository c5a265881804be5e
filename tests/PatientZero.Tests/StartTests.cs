/*
 * Checks that Main loads every texture and track, and that each kind of scene can be finalized
 * without throwing.
 */
using System;
using System.IO;
using System.Runtime.CompilerServices;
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
			// With these nulled, the NotNull checks below can pass only if this call of Main loads
			// them again.
			AppMain.tiGameBackground = null;
			AppMain.bgmFail = null;

			AppMain.Main(new string[0]);

			Assert.All(new object[] {
				AppMain.tiGameBackground, AppMain.tiTitleBackground, AppMain.tiDigiSplode,
				AppMain.tiBlueBluePill3d, AppMain.tiBlueRedPill3d, AppMain.tiBlueYellowPill3d,
				AppMain.tiRedYellowPill3d, AppMain.tiYellowYellowPill3d, AppMain.tiRedRedPill3d,
				AppMain.bgmAloop, AppMain.bgmAIntro, AppMain.bgmBloop, AppMain.bgmBIntro,
				AppMain.bgmSuccess, AppMain.bgmTitle, AppMain.bgmFail }, Assert.NotNull);
			// On empty input, RunWithScene prints the logo scene, then the first CheckEvents reads
			// no line and the loop returns, so nothing else is written.
			Assert.Equal("scene LogoScreen\n", Game.Screen.Replace("\r", ""));
		}

		[Fact]
		public void ScenesLeftBehindAreFinalizedWithoutThrowing()
		{
			Game.Start();
			MakeEveryScene();

			// A finalizer that throws ends the test run here.
			GC.Collect();
			GC.WaitForPendingFinalizers();
		}

		/// <summary>
		/// Kept from being inlined, so the new scenes are unreachable once it returns and the
		/// collection that follows can finalize them.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		static void MakeEveryScene()
		{
			new LogoScreen();
			new TitleScreen();
			new CreditsScreen();
			new MusicMenu();
			Game.NewGame(0, 1);
		}
	}
}
