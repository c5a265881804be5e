/*
 * Checks the menus through the screen text: the logo giving way to the title and its music, the
 * credits opened and left, and the music menu starting a game. Order is checked by searching the
 * screen from an earlier match onwards.
 */
using System;
using System.IO;
using Sce.PlayStation.HighLevel.GameEngine2D;
using Xunit;

namespace PatientZero.Tests
{
	public class MenuTests
	{
		[Fact]
		public void IdleStartShowsTheLogoThenTheTitleWithItsMusic()
		{
			Game.Start();
			// Joined by newlines these are 100 frames. Main returns once they run out, and the
			// logo is still current then.
			Console.SetIn(new StringReader(string.Join("\n", Game.Hold("", 100))));
			AppMain.Main(new string[0]);
			Scene logo = Director.Instance.CurrentScene;
			Assert.IsType<LogoScreen>(logo);
			Assert.True(Game.Field<SpriteUV>(logo, "spriteBrarivelWords").Visible);

			Game.Run(logo, Game.Hold("", 60));

			Assert.IsType<TitleScreen>(Director.Instance.CurrentScene);
			string screen = Game.Screen;
			Assert.Contains("scene TitleScreen", screen);
			Assert.Contains("labels Start Game | Credits", screen);
			Assert.Contains("play /Application/Sound/Bgm/Title.mp3", screen);
		}

		[Fact]
		public void DownAndTriangleOpenTheCreditsAndCrossGoesBack()
		{
			Game.Start();

			// Up on the first entry stays there, so one Down reaches Credits.
			Game.Run(new TitleScreen(), "Up", "", "Down", "Triangle", "", "Cross", "", "");

			// The title music must stop after CreditsScreen appears, and TitleScreen must return
			// after that stop.
			string screen = Game.Screen;
			int credits = screen.IndexOf("scene CreditsScreen");
			Assert.True(credits > 0);
			int stop = screen.IndexOf("stop /Application/Sound/Bgm/Title.mp3", credits);
			Assert.True(stop > credits);
			Assert.True(screen.IndexOf("scene TitleScreen", credits) > stop);
			Assert.IsType<TitleScreen>(Director.Instance.CurrentScene);
		}

		[Fact]
		public void TheMusicMenuStartsANewGameWithTheChosenType()
		{
			Game.Start();
			// Set beforehand so that the music menu's reset of both to 0 can be seen.
			Gamescene.level = 7;
			Gamescene.score = 500f;

			// Two Downs on the music menu pick type 2, which plays typeBintro. In the second run
			// Cross alone picks type 1, which plays typeAintro.
			Game.Run(new TitleScreen(), "Triangle", "", "Down", "Down", "Cross", "");

			Assert.IsType<Gamescene>(Director.Instance.CurrentScene);
			Assert.Equal(2, Gamescene.musicType);
			Assert.Equal(0, Gamescene.level);
			Assert.Equal(0f, Gamescene.score);
			Assert.Contains("play /Application/Sound/Bgm/typeBintro.mp3", Game.Screen);

			Game.Run(new TitleScreen(), "Triangle", "", "Cross", "");

			Assert.Equal(1, Gamescene.musicType);
			Assert.Contains("play /Application/Sound/Bgm/typeAintro.mp3", Game.Screen);
		}
	}
}
