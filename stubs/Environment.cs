// Stand-in for the PlayStation Mobile SDK: Sce.PlayStation.Core.Environment. Each call of
// CheckEvents reads one frame of gamepad input, a line of standard input naming the buttons held.
using System;
using System.IO;
using Sce.PlayStation.Core.Input;

namespace Sce.PlayStation.Core.Environment
{
	public static class SystemEvents
	{
		internal static bool InputEnded;

		public static void CheckEvents()
		{
			string line = Console.In.ReadLine();
			InputEnded = line == null;
			GamePadButtons held = 0;
			foreach (string word in (line ?? "").Split(' ', StringSplitOptions.RemoveEmptyEntries))
			{
				GamePadButtons button;
				if (Enum.TryParse(word, true, out button) && Enum.IsDefined(button))
				{
					held |= button;
				}
			}
			GamePad.Data.ButtonsDown = held & ~GamePad.Data.Buttons;
			GamePad.Data.Buttons = held;
		}
	}

	/// <summary>
	/// The device's paths "/Application/..." name the game's shipped files: here the folder
	/// Application/ beside the built program.
	/// </summary>
	internal static class ShippedFile
	{
		/// <exception cref="FileNotFoundException">The file is not shipped.</exception>
		internal static string Path(string fileName)
		{
			string path = System.IO.Path.Combine(AppContext.BaseDirectory, fileName.TrimStart('/'));
			if (!File.Exists(path))
			{
				throw new FileNotFoundException("Not shipped: " + fileName, path);
			}
			return path;
		}

		internal static byte[] Read(string fileName)
		{
			return File.ReadAllBytes(Path(fileName));
		}
	}
}
