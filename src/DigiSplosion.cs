/*
 * Runs one short explosion animation: a hidden 96-pixel tile sprite that, once made visible, steps
 * through tiles 0 to 4 every 60 ms of TickCount, then hides and rewinds to tile 0.
 */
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

		public DigiSplosion()
		{
			ticksStart = System.Environment.TickCount;
			x = xStart;
			y = ystart;
			spritetile = new SpriteTile(AppMain.tiDigiSplode);
			spritetile.Visible = false;
			spritetile.Scale = new Vector2(96f, 96f);
			spritetile.Pivot = new Vector2(0.5f, 0.5f);
			spritetile.TileIndex1D = 0;
		}

		public void Update()
		{
			if (spritetile.Visible)
			{
				int tile = spritetile.TileIndex1D;
				// ticksStart is reset only on a step, so the first step after showing can come at
				// once if 60 ms have already passed.
				float elapsed = System.Environment.TickCount - ticksStart;
				if (elapsed > 60f)
				{
					ticksStart = System.Environment.TickCount;
					tile++;
					if (tile > 4)
					{
						tile = 0;
						spritetile.Visible = false;
					}
					spritetile.TileIndex1D = tile;
				}
			}
		}
	}
}
