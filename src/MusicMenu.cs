/*
 * Lets the player pick one of two music sets and then starts a new game. Update highlights the
 * current entry, moves the selection with Up and Down, and on Cross stops and disposes the title
 * music player, records the choice in the static Gamescene.musicType, resets level and score, and
 * fades to a new Gamescene. The eexit flag stops all input handling once the swap has begun, so a
 * second Cross during the fade cannot touch the disposed player or start another scene.
 */
using Sce.PlayStation.Core;
using Sce.PlayStation.Core.Audio;
using Sce.PlayStation.Core.Graphics;
using Sce.PlayStation.Core.Imaging;
using Sce.PlayStation.Core.Input;
using Sce.PlayStation.HighLevel.GameEngine2D;
using Sce.PlayStation.HighLevel.GameEngine2D.Base;

namespace PatientZero
{
	public class MusicMenu : Scene
	{
		private Bgm bgm;

		private BgmPlayer bgmPlayer;

		private Texture2D Imgbackground;

		private TextureInfo tibackground;

		private SpriteUV spriteBackground;

		private int currentSelected;

		private Label startGameLabel;

		private Label creditsLabel;

		private Font computerFont;

		private bool eexit;

		public MusicMenu()
		{
			Imgbackground = new Texture2D("/Application/Image/musicbackground.png", false);
			tibackground = new TextureInfo(Imgbackground);
			spriteBackground = new SpriteUV(tibackground);
			spriteBackground.Scale = new Vector2(960f, 544f);
			AddChild(spriteBackground);
			computerFont = new Font(FontAlias.System, 32, FontStyle.Regular);
			// Entry 0 chooses the type A tracks and entry 1 the type B tracks.
			startGameLabel = new Label();
			startGameLabel.Text = "Music Type A";
			startGameLabel.FontMap = new FontMap(computerFont);
			startGameLabel.Position = new Vector2(400f, 200f);
			AddChild(startGameLabel);
			creditsLabel = new Label();
			creditsLabel.Text = "Music Type B";
			creditsLabel.FontMap = new FontMap(computerFont);
			creditsLabel.Position = new Vector2(400f, 150f);
			AddChild(creditsLabel);
			bgm = AppMain.bgmTitle;
			bgmPlayer = bgm.CreatePlayer();
			bgmPlayer.Loop = true;
			bgmPlayer.Play();
		}

		~MusicMenu()
		{
			Imgbackground.Dispose();
			tibackground.Dispose();
			startGameLabel.FontMap.Dispose();
			creditsLabel.FontMap.Dispose();
			computerFont.Dispose();
		}

		public override void Update(float dt)
		{
			if (!eexit)
			{
				// Colours are reapplied every frame from currentSelected: the selected entry is
				// drawn with red and green set and blue at 0, the other with all three set.
				if (currentSelected == 0)
				{
					startGameLabel.Color = new Vector4(255f, 255f, 0f, 1f);
					creditsLabel.Color = new Vector4(255f, 255f, 255f, 1f);
				}
				if (currentSelected == 1)
				{
					startGameLabel.Color = new Vector4(255f, 255f, 255f, 1f);
					creditsLabel.Color = new Vector4(255f, 255f, 0f, 1f);
				}
				GamePadButtons buttonsDown = GamePad.GetData(0).ButtonsDown;
				// Down raises the index and Up lowers it, each clamped to 0 to 1 rather than
				// wrapping; pressing Down on entry 1 leaves it at 1.
				if ((buttonsDown & GamePadButtons.Down) == GamePadButtons.Down)
				{
					currentSelected++;
					if (currentSelected > 1)
					{
						currentSelected = 1;
					}
				}
				if ((buttonsDown & GamePadButtons.Up) == GamePadButtons.Up)
				{
					currentSelected--;
					if (currentSelected < 0)
					{
						currentSelected = 0;
					}
				}
				if ((buttonsDown & GamePadButtons.Cross) == GamePadButtons.Cross)
				{
					// The player is released here before the flag is set, so this runs only on the
					// first Cross.
					bgmPlayer.Pause();
					bgmPlayer.Stop();
					bgmPlayer.Dispose();
					eexit = true;
					if (currentSelected == 0)
					{
						// musicType counts from 1: entry 0 gives 1 and entry 1 gives 2.
						Gamescene.musicType = 1;
					}
					else if (currentSelected == 1)
					{
						Gamescene.musicType = 2;
					}
					// A new game starts at the first level with no score.
					Gamescene.level = 0;
					Gamescene.score = 0f;
					Director.Instance.ReplaceScene(new TransitionSolidFade(new Gamescene()) { Duration = 0.5f });
				}
			}
		}
	}
}
