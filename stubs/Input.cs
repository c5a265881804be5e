// Stand-in for the PlayStation Mobile SDK: Sce.PlayStation.Core.Input. The gamepad's state is what
// SystemEvents.CheckEvents read for the current frame.
using System;

namespace Sce.PlayStation.Core.Input
{
	[Flags]
	public enum GamePadButtons
	{
		Left = 1 << 0,
		Up = 1 << 1,
		Right = 1 << 2,
		Down = 1 << 3,
		Square = 1 << 4,
		Cross = 1 << 5,
		Circle = 1 << 6,
		Triangle = 1 << 7,
		L = 1 << 8,
		R = 1 << 9,
		Start = 1 << 10
	}

	public struct GamePadData
	{
		/// <summary>The buttons held in this frame.</summary>
		public GamePadButtons Buttons;

		/// <summary>The buttons held in this frame that were not held in the one before.</summary>
		public GamePadButtons ButtonsDown;
	}

	public static class GamePad
	{
		internal static GamePadData Data;

		public static GamePadData GetData(int deviceIndex)
		{
			return Data;
		}
	}
}
