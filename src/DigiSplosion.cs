using System;
using Sce.PlayStation.Core;
using Sce.PlayStation.HighLevel.GameEngine2D;

namespace PatientZero
{
	public class DigiSplosion
	{
		public int x;

		public int y;

		public int xStart = -400;

		public int ystart = -400;

		public SpriteTile spritetile;

		public float ticksStart;

		/// <summary>
		/// Sprite starts hidden off-screen at -400; showing it starts the five-frame animation.
		/// </summary>
		public DigiSplosion()
		{
			ticksStart = System.Environment.TickCount;
			x = xStart;
			y = ystart;
			spritetile = new SpriteTile(AppMain.tiDigiSplode);
			((Node)spritetile).Visible = false;
			((Node)spritetile).Scale = new Vector2(96f, 96f);
			((Node)spritetile).Pivot = new Vector2(0.5f, 0.5f);
			spritetile.TileIndex1D = 0;
		}

		public void Update()
		{
			if (((Node)spritetile).Visible)
			{
				// Advances one tile every 60 ms through tiles 0 to 4, then rewinds to 0 and hides,
				// so a run lasts about 300 ms.
				int num = spritetile.TileIndex1D;
				float num2 = System.Environment.TickCount - ticksStart;
				if (num2 > 60f)
				{
					ticksStart = System.Environment.TickCount;
					num++;
					if (num > 4)
					{
						num = 0;
						((Node)spritetile).Visible = false;
					}
					spritetile.TileIndex1D = num;
				}
			}
		}
	}
}
