using System;
using Sce.PlayStation.Core;
using Sce.PlayStation.Core.Graphics;
using Sce.PlayStation.HighLevel.GameEngine2D;
using Sce.PlayStation.HighLevel.GameEngine2D.Base;

namespace PatientZero
{
	/// <summary>
	/// Level-cleared dialog: a backing sprite that grows in, a "CLEARED!" label and a blinking
	/// continue prompt. The caller adds the nodes to a scene.
	/// </summary>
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
			touchTicker = (float)System.Environment.TickCount;
			scaler = 0.2f;
			x = 478;
			y = 260;
			texture = new Texture2D("/Application/Image/levelClearBack.png", false);
			ti = new TextureInfo(texture);
			sprite = new SpriteUV(ti);
			((Node)sprite).Scale = new Vector2(0.5f, 0.5f);
			((Node)sprite).Pivot = new Vector2(0.5f, 0.5f);
			((Node)sprite).Position = new Vector2((float)x, (float)y);
			((Node)sprite).Visible = false;
			SpriteUV obj = sprite;
			// Runs every frame on the sprite; does nothing until ShowNextLevelDialog makes the
			// sprite visible.
			var asdf = new DSchedulerFunc((float dt) =>
			{
				// The prompt toggles every 200 ms, so one full on/off blink takes about 400 ms.
				float num = (float)System.Environment.TickCount - touchTicker;
				if (((Node)sprite).Visible && num > touchTickerMax)
				{
					touchTicker = System.Environment.TickCount;
					if (((Node)touchToContinue).Visible)
					{
						((Node)touchToContinue).Visible = false;
					}
					else
					{
						((Node)touchToContinue).Visible = true;
					}
				}
				// Scale climbs 10 per frame from 0.2 and stops once it reaches 220 or more, about
				// 22 frames.
				if (((Node)sprite).Visible && scaler < 220f)
				{
					scaler += 10f;
					((Node)sprite).Scale = new Vector2(scaler, scaler);
					((Node)levelClear).Visible = true;
				}
			});
			((Node)obj).Schedule(asdf, 0);
			// The labels are created after the schedule is registered; the callback reaches them
			// only once the sprite is visible.
			levelClear = new Label();
			levelClear.Text = "CLEARED!";
			((Node)levelClear).Scale = new Vector2(1.5f, 1.5f);
			((Node)levelClear).Position = new Vector2((float)(x - 76), (float)(y + 50));
			((Node)levelClear).Visible = false;
			touchToContinue = new Label();
			touchToContinue.Text = " Press X \n     To\n Continue";
			// Label colour components are clamped, so 255 behaves as full intensity.
			touchToContinue.Color = new Vector4(255f, 255f, 255f, 1f);
			((Node)touchToContinue).Scale = new Vector2(1.5f, 1.5f);
			((Node)touchToContinue).Position = new Vector2((float)(x - 74), (float)(y - 6));
			((Node)touchToContinue).Visible = false;
		}

		~NextLevelHandler()
		{
			((PixelBuffer)texture).Dispose();
			ti.Dispose();
		}

		/// <summary>
		/// Sets the scale to 1; the scheduled callback overrides this while scaler is below 220 and
		/// the sprite is visible.
		/// </summary>
		public void Grow()
		{
			((Node)sprite).Scale = new Vector2(1f, 1f);
		}

		public void ShowNextLevelDialog()
		{
			((Node)sprite).Visible = true;
		}

		private void Animate(float dt)
		{
			float num = (float)System.Environment.TickCount - touchTicker;
			if (((Node)sprite).Visible && num > touchTickerMax)
			{
				touchTicker = System.Environment.TickCount;
				if (((Node)touchToContinue).Visible)
				{
					((Node)touchToContinue).Visible = false;
				}
				else
				{
					((Node)touchToContinue).Visible = true;
				}
			}
			if (((Node)sprite).Visible && scaler < 220f)
			{
				scaler += 10f;
				((Node)sprite).Scale = new Vector2(scaler, scaler);
				((Node)levelClear).Visible = true;
			}
		}
	}
}
