/*
 * Plays the logo intro and then fades to the title screen. Brarivel, scheduled every frame, waits
 * 400 ms of TickCount and then widens the logo by 0.1 a frame; when the scale is no longer below 1
 * it counts alphaDelay down 30 frames and shows the words. Update counts exitSceneDelay down once
 * a frame, and the eexit flag makes the scene swap happen once.
 */
using System;
using Sce.PlayStation.Core;
using Sce.PlayStation.Core.Graphics;
using Sce.PlayStation.Core.Input;
using Sce.PlayStation.HighLevel.GameEngine2D;
using Sce.PlayStation.HighLevel.GameEngine2D.Base;

namespace PatientZero
{
	public class LogoScreen : Scene
	{
		private float animateDelay;

		private bool eexit;

		private Texture2D ImgBrarivelLogo;

		private Texture2D ImgBrarivelWords;

		private TextureInfo tiBrarivelLogo;

		private TextureInfo tiBrarivelWords;

		private SpriteUV spriteBrarivelLogo;

		private SpriteUV spriteBrarivelWords;

		private float brarivelScale;

		private int alphaDelay;

		private float exitSceneDelay;

		public LogoScreen()
		{
			ImgBrarivelLogo = new Texture2D("/Application/Image/logo.png", false);
			ImgBrarivelWords = new Texture2D("/Application/Image/logowords.png", false);
			tiBrarivelLogo = new TextureInfo(ImgBrarivelLogo);
			tiBrarivelWords = new TextureInfo(ImgBrarivelWords);
			// The logo starts with no width; Brarivel widens it to a scale of 1.
			spriteBrarivelLogo = new SpriteUV(tiBrarivelLogo);
			spriteBrarivelLogo.Scale = new Vector2(brarivelScale, 1f);
			spriteBrarivelLogo.Pivot = new Vector2(0.5f, 0.5f);
			spriteBrarivelLogo.Position = new Vector2(480f, 300f);
			spriteBrarivelWords = new SpriteUV(tiBrarivelWords);
			spriteBrarivelWords.Pivot = new Vector2(0.5f, 0.5f);
			spriteBrarivelWords.Position = new Vector2(480f, 180f);
			spriteBrarivelWords.Visible = false;
			AddChild(spriteBrarivelLogo);
			AddChild(spriteBrarivelWords);
			animateDelay = System.Environment.TickCount;
			// About two seconds at 60 frames a second; the words show half a second after the
			// logo is full width, well before the countdown ends.
			exitSceneDelay = 120f;
			alphaDelay = 30;
			Schedule(Brarivel, 0);
		}

		~LogoScreen()
		{
			ImgBrarivelLogo.Dispose();
			ImgBrarivelWords.Dispose();
			tiBrarivelLogo.Dispose();
			tiBrarivelWords.Dispose();
		}

		public override void Update(float dt)
		{
			// Counts frames, not dt, so the real delay depends on the frame rate.
			exitSceneDelay--;
			if (exitSceneDelay < 0f && !eexit)
			{
				Director.Instance.ReplaceScene(new TransitionSolidFade(new TitleScreen()) { Duration = 1.5f });
				eexit = true;
			}
		}

		private void Brarivel(float dt)
		{
			// animateDelay is never reset, so after the first 400 ms every later frame takes a
			// step.
			float elapsed = System.Environment.TickCount - animateDelay;
			if (elapsed > 400f)
			{
				brarivelScale += 0.1f;
				if (brarivelScale < 1f)
				{
					// Adding back the frame that Update takes away holds the exit countdown steady
					// while the logo widens, so the countdown only runs once the logo is done.
					exitSceneDelay += 1f;
					spriteBrarivelLogo.Scale = new Vector2(brarivelScale, 1f);
				}
			}
			if (!(brarivelScale < 1f))
			{
				alphaDelay--;
				if (alphaDelay < 0)
				{
					// A very large value keeps the countdown from reaching zero again, so the
					// words are switched on only once.
					alphaDelay = 900000;
					spriteBrarivelWords.Visible = true;
				}
			}
		}
	}
}
