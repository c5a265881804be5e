/*
 * Shows a two-item title menu over a full-screen background while looping the title music. Each
 * frame, Update highlights the selected label and moves the selection with Up and Down. On
 * Triangle it stops the music and fades to the chosen scene, after which the eexit flag blocks all
 * further input.
 */
using Sce.PlayStation.Core;
using Sce.PlayStation.Core.Environment;
using Sce.PlayStation.Core.Input;
using Sce.PlayStation.Core.Imaging;
using Sce.PlayStation.Core.Audio;
using Sce.PlayStation.HighLevel.GameEngine2D;
using Sce.PlayStation.HighLevel.GameEngine2D.Base;

namespace PatientZero 
{
	public class TitleScreen : Scene 
	{
		/// <summary>
		/// 0 means Start Game and 1 means Credits, and Update clamps the value to that range.
		/// </summary>
		private int currentSelected = 0;
		Label startGameLabel = null;
		Label creditsLabel = null;
		Font computerFont = null;
		Bgm bgm = null;
		BgmPlayer bgmPlayer = null;
		/// <summary>
		/// Once set, Update skips everything, so the disposed player is never called again and no
		/// second scene change is queued.
		/// </summary>
		bool eexit = false;

		public TitleScreen ()
		{
			SpriteUV background = new SpriteUV (AppMain.tiTitleBackground);
			background.Scale = new Vector2 (960.0f, 544.0f);
			AddChild (background);

			computerFont = new Font (FontAlias.System, 32, FontStyle.Regular);

			startGameLabel = new Label ();
			startGameLabel.Text = "Start Game";
			startGameLabel.FontMap = new FontMap (computerFont);
			startGameLabel.Position = new Vector2 (400.0f, 200.0f);
			AddChild (startGameLabel);

			creditsLabel = new Label ();
			creditsLabel.Text = "Credits";
			creditsLabel.FontMap = new FontMap (computerFont);
			creditsLabel.Position = new Vector2 (400.0f, 150.0f);
			AddChild (creditsLabel);

			bgm = AppMain.bgmTitle;
			bgmPlayer = bgm.CreatePlayer ();
			bgmPlayer.Loop = true;
			bgmPlayer.Play ();
		}

		/// <summary>
		/// Each label owns a FontMap built from the one shared font, so both maps are released
		/// before the font.
		/// </summary>
		~TitleScreen(){
			creditsLabel.FontMap.Dispose();
			startGameLabel.FontMap.Dispose();
			computerFont.Dispose();
		}

		public override void Update (float dt)
		{
			if (!eexit) {
				// The selected label gets no blue component and shows yellow, while the other
				// label stays white.
				if (currentSelected == 0) {
					startGameLabel.Color = new Vector4 (255.0f, 255.0f, 0.0f, 1.0f);
					creditsLabel.Color = new Vector4 (255.0f, 255.0f, 255.0f, 1.0f);
				}
				if (currentSelected == 1) {
					startGameLabel.Color = new Vector4 (255.0f, 255.0f, 255.0f, 1.0f);
					creditsLabel.Color = new Vector4 (255.0f, 255.0f, 0.0f, 1.0f);
				}
		
				// ButtonsDown holds only the buttons newly pressed this frame, so holding Down
				// moves the selection once.
				GamePadButtons buttonsDown = GamePad.GetData (0).ButtonsDown;
		
				if ((buttonsDown & GamePadButtons.Down) == GamePadButtons.Down) {
					currentSelected = currentSelected + 1;
		
					// The selection clamps rather than wraps, so pressing Down while on Credits
					// stays at 1.
					if (currentSelected > 1) {
						currentSelected = 1;
					}
				}
		
				if ((buttonsDown & GamePadButtons.Up) == GamePadButtons.Up) {
					currentSelected = currentSelected - 1;
		
					if (currentSelected < 0) {
						currentSelected = 0;
					}
				}
		
				if ((buttonsDown & GamePadButtons.Triangle) == GamePadButtons.Triangle) {
					// The player belongs to this scene alone, so it is stopped and disposed here,
					// while the shared bgmTitle stays loaded.
					bgmPlayer.Pause ();
					bgmPlayer.Stop ();
					bgmPlayer.Dispose ();
					eexit = true;
					if (currentSelected == 0) {
						Director.Instance.ReplaceScene (new TransitionSolidFade(new MusicMenu()) { Duration = 0.5f });
					} else if (currentSelected == 1) {
						Director.Instance.ReplaceScene (new TransitionSolidFade(new CreditsScreen()) { Duration = 0.5f });
					}
				}
			}
		}
	}
}
