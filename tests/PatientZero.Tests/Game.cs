using System;
using System.IO;
using System.Linq;
using System.Reflection;
using Sce.PlayStation.HighLevel.GameEngine2D;

// The tests share the Director, the gamepad and Gamescene's statics, so they run one at a time.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace PatientZero.Tests
{
	/// <summary>
	/// Runs the game as its start command does: frames of gamepad input, a line each, fed to the
	/// Director's main loop, and the text screen read back from standard output.
	/// </summary>
	static class Game
	{
		static StringWriter screen;

		/// <summary>
		/// Loads AppMain's resources, points the save file at a new temporary path and starts
		/// reading the screen afresh.
		/// </summary>
		public static void Start()
		{
			if (AppMain.tiGameBackground == null)
			{
				Console.SetIn(new StringReader(""));
				AppMain.Main(new string[0]);
			}
			Gamescene.SAVE_FILE = Path.Combine(Path.GetTempPath(), "highscore-" + Guid.NewGuid() + ".dat");
			screen = new StringWriter();
			Console.SetOut(screen);
		}

		public static string Screen
		{
			get { return screen.ToString(); }
		}

		public static void Run(Scene scene, params string[] frames)
		{
			Console.SetIn(new StringReader(string.Concat(frames.Select(frame => frame + "\n"))));
			Director.Instance.RunWithScene(scene, true);
		}

		public static string[] Hold(string buttons, int frames)
		{
			return Enumerable.Repeat(buttons, frames).ToArray();
		}

		/// <summary>A game as the music menu starts it, at the given level.</summary>
		public static Gamescene NewGame(int level, int musicType)
		{
			Gamescene.level = level;
			Gamescene.musicType = musicType;
			Gamescene.score = 0f;
			Gamescene.showNextLevelDialog = false;
			Gamescene.GotoNextLevelFlag = false;
			return new Gamescene();
		}

		public static T Field<T>(object owner, string name)
		{
			return (T)owner.GetType().GetField(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).GetValue(owner);
		}

		/// <summary>Empties every cell of the scene's grid and returns it.</summary>
		public static Grid EmptyGrid(Gamescene scene)
		{
			Grid grid = Field<Grid>(scene, "grid");
			foreach (Matrix cell in grid.matrix)
			{
				cell.color = 0;
				cell.type = 0;
				cell.attached = 0;
				cell.markForDelete = false;
			}
			return grid;
		}

		public static void Put(Grid grid, int x, int y, Matrix.Color color, Matrix.Type type, Matrix.Attached attached = Matrix.Attached.NONE)
		{
			grid.matrix[x, y].color = (int)color;
			grid.matrix[x, y].type = (int)type;
			grid.matrix[x, y].attached = (int)attached;
		}

		/// <summary>
		/// Gives the scene's pill the colours first and second, turned rotation times, at (x, y).
		/// </summary>
		public static Cursor Aim(Gamescene scene, Matrix.Color first, Matrix.Color second, int rotation, int x, int y)
		{
			Cursor pill = Field<Cursor>(scene, "curser");
			pill.nextPill[0] = (int)first;
			pill.nextPill[1] = (int)second;
			pill.GetNext();
			pill.currentRotation = rotation;
			pill.Rotate();
			pill.x = x;
			pill.y = y;
			pill.ydrops = 9 - y;
			return pill;
		}
	}
}
