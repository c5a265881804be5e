/*
 * Builds the level-clear dialog: a backdrop sprite, a CLEARED! label and a Press X prompt, all
 * hidden at first. The labels are public and are not added to any node here. Once
 * ShowNextLevelDialog makes the sprite visible, Animate, scheduled on the sprite, grows it, shows
 * CLEARED! and blinks the prompt.
 */
using System;
using Sce.PlayStation.Core;
using Sce.PlayStation.Core.Graphics;
using Sce.PlayStation.HighLevel.GameEngine2D;
using Sce.PlayStation.HighLevel.GameEngine2D.Base;

namespace PatientZero
{
	public class NextLevelHandler
	{
		public int x;

		public int y;

		public Label levelClear;

		public Label touchToContinue;

		private Texture2D texture;

		private TextureInfo ti;

		private float scaler;

		public SpriteUV sprite;

		private float touchTicker;

		private float touchTickerMax;

		public NextLevelHandler()
		{
			touchTickerMax = 200f;
			touchTicker = System.Environment.TickCount;
			scaler = 0.2f;
			x = 478;
			y = 260;
			texture = new Texture2D("/Application/Image/levelClearBack.png", false);
			ti = new TextureInfo(texture);
			sprite = new SpriteUV(ti);
			sprite.Scale = new Vector2(0.5f, 0.5f);
			sprite.Pivot = new Vector2(0.5f, 0.5f);
			sprite.Position = new Vector2(x, y);
			sprite.Visible = false;
			sprite.Schedule(Animate, 0);
			levelClear = new Label();
			levelClear.Text = "CLEARED!";
			levelClear.Scale = new Vector2(1.5f, 1.5f);
			// Both labels are placed by offsets from the dialog centre at 478, 260.
			levelClear.Position = new Vector2(x - 76, y + 50);
			levelClear.Visible = false;
			touchToContinue = new Label();
			touchToContinue.Text = " Press X \n     To\n Continue";
			touchToContinue.Color = new Vector4(255f, 255f, 255f, 1f);
			touchToContinue.Scale = new Vector2(1.5f, 1.5f);
			touchToContinue.Position = new Vector2(x - 74, y - 6);
			touchToContinue.Visible = false;
		}

		~NextLevelHandler()
		{
			texture.Dispose();
			ti.Dispose();
		}

		public void Grow()
		{
			sprite.Scale = new Vector2(1f, 1f);
		}

		public void ShowNextLevelDialog()
		{
			sprite.Visible = true;
		}

		private void Animate(float dt)
		{
			float elapsed = System.Environment.TickCount - touchTicker;
			// touchTicker is reset only on a toggle, so the prompt shows for 200 ms and hides for
			// 200 ms in turn.
			if (sprite.Visible && elapsed > touchTickerMax)
			{
				touchTicker = System.Environment.TickCount;
				if (touchToContinue.Visible)
				{
					touchToContinue.Visible = false;
				}
				else
				{
					touchToContinue.Visible = true;
				}
			}
			// scaler goes 0.2, 10.2, 20.2 and so on; at 210.2 the test still passes, giving 220.2,
			// after which growth stops and the last scale set here stays. This overwrites the 0.5
			// set in the constructor or the 1 set by Grow while it runs.
			if (sprite.Visible && scaler < 220f)
			{
				scaler += 10f;
				sprite.Scale = new Vector2(scaler, scaler);
				levelClear.Visible = true;
			}
		}
	}
}
