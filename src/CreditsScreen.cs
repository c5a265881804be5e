/*
 * Shows a full-screen credits image over looping title music and goes back to the title screen
 * when Cross is pressed. The constructor builds the sprite and starts the player, and Update polls
 * the pad each frame; the eexit flag makes the stop, dispose and scene swap run once.
 */
using Sce.PlayStation.Core;
using Sce.PlayStation.Core.Graphics;
using Sce.PlayStation.Core.Input;
using Sce.PlayStation.HighLevel.GameEngine2D;
using Sce.PlayStation.HighLevel.GameEngine2D.Base;

namespace PatientZero
{
	public class CreditsScreen : Scene
	{
		private Texture2D background;

		private TextureInfo tiBackground;

		private SpriteUV spriteBackground;

		private Sce.PlayStation.Core.Audio.BgmPlayer bgmPlayer;

		private bool eexit;

		public CreditsScreen()
		{
			background = new Texture2D("/Application/Image/creditsbackground.png", false);
			tiBackground = new TextureInfo(background);
			spriteBackground = new SpriteUV(tiBackground);
			// The sprite's unit quad is stretched to the 960 by 544 screen.
			spriteBackground.Scale = new Vector2(960f, 544f);
			AddChild(spriteBackground);
			bgmPlayer = AppMain.bgmTitle.CreatePlayer();
			bgmPlayer.Loop = true;
			bgmPlayer.Play();
		}

		~CreditsScreen()
		{
			background.Dispose();
			tiBackground.Dispose();
		}

		public override void Update(float dt)
		{
			// Once eexit is set the player is disposed, so frames during the fade skip all of
			// this.
			if (!eexit)
			{
				GamePadButtons buttonsDown = GamePad.GetData(0).ButtonsDown;
				if ((buttonsDown & GamePadButtons.Cross) == GamePadButtons.Cross)
				{
					eexit = true;
					bgmPlayer.Stop();
					bgmPlayer.Dispose();
					Director.Instance.ReplaceScene(new TransitionSolidFade(new TitleScreen()) { Duration = 0.5f });
				}
			}
		}
	}
}
