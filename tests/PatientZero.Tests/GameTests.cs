/*
 * Drives Gamescene through the Director, one frame per input line, and checks the grid, the pill,
 * the score, the save file and the printed screen. A test seeds the grid, then calls Game.Run in
 * steps. When a run's input ends, CheckEvents sets the held buttons to none, so a button in the
 * next run's first frame counts as newly down. A scene set by Director.ReplaceScene becomes
 * current only at the next frame, so each press that changes scene is followed by an empty frame.
 */
using System;
using System.IO;
using Sce.PlayStation.HighLevel.GameEngine2D;
using Xunit;

namespace PatientZero.Tests
{
	/// <summary>The game's jobs, each run through Gamescene's own Update by the Director.</summary>
	public class GameTests
	{
		[Fact]
		public void ThePillFallsMovesTurnsDropsAndLandsAsTwoAttachedHalves()
		{
			Game.Start();
			Gamescene scene = Game.NewGame(0, 1);
			Grid grid = Game.EmptyGrid(scene);
			Cursor pill = Game.Field<Cursor>(scene, "curser");
			scene.ticks = Environment.TickCount;

			// Frames are paced to 1/60 s, so each 30-frame hold takes about half a second of real
			// time: the pill should be on row 0 after the first hold and on row 1 after the
			// second.
			Game.Run(scene, Game.Hold("", 30));
			Assert.Equal(0, pill.y);
			Game.Run(scene, Game.Hold("", 30));
			Assert.Equal(1, pill.y);

			// Twenty held frames of Right take the pill from column 2 to column 5, so holding a
			// button keeps moving it.
			Game.Run(scene, Game.Hold("Left", 20));
			Assert.Equal(2, pill.x);
			Game.Run(scene, Game.Hold("Right", 20));
			Assert.Equal(5, pill.x);
			Game.Run(scene, Game.Hold("Down", 4));
			Assert.Equal(3, pill.y);

			Game.Run(scene, "Cross", "Triangle", "L");
			Assert.Equal(1, pill.currentRotation);
			Game.Run(scene, "Circle", "Square", "R");
			Assert.Equal(0, pill.currentRotation);

			// At rotation 0 the halves are matrix[1,0] and matrix[1,1]. The checks below expect
			// them at columns 5 and 6 of row 9, each attached toward the other.
			int left = pill.matrix[1, 0], right = pill.matrix[1, 1];
			int[] next = (int[])pill.nextPill.Clone();
			Game.Run(scene, Game.Hold("Up", 8));

			Assert.Equal(new[] { left, (int)Matrix.Type.PILL, (int)Matrix.Attached.RIGHT },
				new[] { grid.matrix[5, 9].color, grid.matrix[5, 9].type, grid.matrix[5, 9].attached });
			Assert.Equal(new[] { right, (int)Matrix.Type.PILL, (int)Matrix.Attached.LEFT },
				new[] { grid.matrix[6, 9].color, grid.matrix[6, 9].type, grid.matrix[6, 9].attached });
			Assert.Equal(0, pill.y);
			Assert.Equal(next, new[] { pill.matrix[1, 0], pill.matrix[1, 1] });
		}

		[Fact]
		public void FourInARowAreClearedAndTheHalfLeftAloneFalls()
		{
			Game.Start();
			Gamescene scene = Game.NewGame(0, 1);
			Grid grid = Game.EmptyGrid(scene);
			// The yellow virus at column 11 stays, so virusesLeft should drop from 4 to 1.
			for (int x = 1; x <= 3; x++)
			{
				Game.Put(grid, x, 9, Matrix.Color.RED, Matrix.Type.VIRUS);
			}
			Game.Put(grid, 11, 9, Matrix.Color.YELLOW, Matrix.Type.VIRUS);
			grid.virusesLeft = 4;
			// Turned once at column 0, the pill should land upright with red at (0,9), which makes
			// four reds in a row, and blue at (0,8).
			Game.Aim(scene, Matrix.Color.BLUE, Matrix.Color.RED, 1, 0, 2);

			Game.Run(scene, Game.Hold("Up", 8));

			// 300 for three viruses here and 400 for four in the high-score test: 100 each at
			// level 0.
			Assert.Equal(300f, Gamescene.score);
			Assert.Equal(1, grid.virusesLeft);
			for (int i = 0; i < 3; i++)
			{
				Assert.Equal(0, grid.matrix[i + 1, 9].color);
				Assert.Equal(Grid.x + 24 + (i + 1) * Grid.pillSize, grid.digisplosion[i].x);
				Assert.Equal(Grid.y - 28 + Grid.pillSize, grid.digisplosion[i].y);
			}
			Assert.Contains("play /Application/Sound/FX/break.wav", Game.Screen);

			// Once its partner is cleared, the blue half becomes a BIT and falls from row 8 to row
			// 9.
			Game.Run(scene, Game.Hold("", 20));

			Assert.Equal((int)Matrix.Color.BLUE, grid.matrix[0, 9].color);
			Assert.Equal((int)Matrix.Type.BIT, grid.matrix[0, 9].type);
			Assert.Equal(0, grid.matrix[0, 8].color);
		}

		[Fact]
		public void TheHighScoreIsReadWhenAGameStartsAndABeatenOneIsShownAndWritten()
		{
			Game.Start();
			Gamescene.highScore = 0f;
			Gamescene scene = Game.NewGame(0, 1);
			// Game.Start gave the save file a new path with no file on it, so starting a game
			// writes 1200 there.
			Assert.Equal("1200", File.ReadAllText(Gamescene.SAVE_FILE));
			Assert.Equal(1200f, Gamescene.highScore);

			Grid grid = Game.EmptyGrid(scene);
			// These four reds already form a row, so one frame clears them: 1150 + 400 = 1550,
			// which beats 1200 and is written and shown.
			for (int x = 0; x < 4; x++)
			{
				Game.Put(grid, x, 9, Matrix.Color.RED, Matrix.Type.VIRUS);
			}
			Game.Put(grid, 11, 9, Matrix.Color.YELLOW, Matrix.Type.VIRUS);
			grid.virusesLeft = 5;
			Gamescene.score = 1150f;
			Game.Run(scene, "");

			Assert.Equal("1550", File.ReadAllText(Gamescene.SAVE_FILE));
			Assert.Contains("labels High Score | 1550 | 1550 | 1 | 0", Game.Screen);

			// Zeroing highScore first shows that the next game reads 1550 back from the file.
			Gamescene.highScore = 0f;
			Game.NewGame(0, 1);
			Assert.Equal(1550f, Gamescene.highScore);

			// A file that does not read as a score is written anew.
			File.WriteAllText(Gamescene.SAVE_FILE, "not a score");
			Game.NewGame(0, 1);
			Assert.Equal("1200", File.ReadAllText(Gamescene.SAVE_FILE));
		}

		[Fact]
		public void StartPausesTheGameAndItsMusicAndStartAgainResumes()
		{
			Game.Start();
			Gamescene scene = Game.NewGame(0, 1);
			Game.EmptyGrid(scene);
			Cursor pill = Game.Field<Cursor>(scene, "curser");

			// While paused, two empty frames must leave the pill on row 0. musicType 1 plays
			// typeAintro.
			Game.Run(scene, "Start");
			scene.ticks = Environment.TickCount - 2000;
			Game.Run(scene, "", "");

			Assert.Equal(0, pill.y);
			Assert.Contains("labels High Score | 1200 | 0 | 3 | 0 | Paused", Game.Screen);
			Assert.Contains("pause /Application/Sound/Bgm/typeAintro.mp3", Game.Screen);

			Game.Run(scene, "Start", "");

			Assert.Equal(1, pill.y);
			Assert.Contains("resume /Application/Sound/Bgm/typeAintro.mp3", Game.Screen);
			Assert.EndsWith("labels High Score | 1200 | 0 | 3 | 0", Game.Screen.TrimEnd());
		}

		[Fact]
		public void ClearingTheLastVirusShowsTheDialogAndCrossStartsTheNextLevel()
		{
			Game.Start();
			Gamescene scene = Game.NewGame(0, 1);
			Gamescene.score = 700f;
			// The last red virus sits beside three red bits, so the first frame clears it and the
			// score goes from 700 to 800.
			ClearOneVirusLeft(scene);

			Game.Run(scene, Game.Hold("", 30));

			Assert.Contains("play /Application/Sound/Bgm/Clear.mp3", Game.Screen);
			Assert.Contains("CLEARED! | ", Game.Screen);
			Assert.Contains("Press X", Game.Screen);

			Game.Run(scene, "Cross", "");

			Scene next = Director.Instance.CurrentScene;
			Assert.IsType<Gamescene>(next);
			Assert.NotSame(scene, next);
			Assert.Equal(1, Gamescene.level);
			Assert.Equal(800f, Gamescene.score);
			Assert.Equal(6, Game.Field<Grid>(next, "grid").virusesLeft);

			// After the last level the game goes back to the title.
			Gamescene.level = 20;
			// Built without NewGame, so the level 20 set above is kept.
			scene = new Gamescene();
			ClearOneVirusLeft(scene);
			Game.Run(scene, "", "Cross", "");
			Assert.IsType<TitleScreen>(Director.Instance.CurrentScene);
		}

		static void ClearOneVirusLeft(Gamescene scene)
		{
			Grid grid = Game.EmptyGrid(scene);
			Game.Put(grid, 0, 9, Matrix.Color.RED, Matrix.Type.VIRUS);
			for (int x = 1; x < 4; x++)
			{
				Game.Put(grid, x, 9, Matrix.Color.RED, Matrix.Type.BIT);
			}
			grid.virusesLeft = 1;
		}

		[Fact]
		public void APillThatLandsAboveTheGridEndsTheGameAndCrossGoesToTheTitle()
		{
			Game.Start();
			Gamescene scene = Game.NewGame(0, 1);
			Grid grid = Game.EmptyGrid(scene);
			Game.Put(grid, 5, 0, Matrix.Color.BLUE, Matrix.Type.PILL);

			Game.Run(scene, "");

			Assert.Contains("Game Over  Press X To   Continue", Game.Screen);
			Assert.Contains("play /Application/Sound/Bgm/Fail.mp3", Game.Screen);

			Game.Run(scene, "Cross", "");

			Assert.IsType<TitleScreen>(Director.Instance.CurrentScene);
		}

		[Fact]
		public void TheChosenIntroPlaysThenItsLoop()
		{
			Game.Start();
			Gamescene scene = Game.NewGame(0, 2);
			Game.EmptyGrid(scene);

			// 90 paced frames take about 1.5 s. In that time the stub's non-looping intro player
			// turns Stopped once the MP3's length has passed.
			Game.Run(scene, Game.Hold("", 90));

			string screen = Game.Screen;
			int intro = screen.IndexOf("play /Application/Sound/Bgm/typeBintro.mp3");
			Assert.True(intro >= 0);
			Assert.True(screen.IndexOf("play /Application/Sound/Bgm/typeBloop.mp3") > intro);
		}
	}
}
