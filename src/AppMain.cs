/*
 * Loads every image and music track the game uses into public static fields, then starts the first
 * scene. Main sets up the 2D director, builds each Texture2D with a TextureInfo wrapper (tiled
 * where the image holds animation frames), creates the Bgm tracks, and only then runs a
 * LogoScreen. Scenes read these shared fields directly, as TitleScreen does with tiTitleBackground
 * and bgmTitle, so loading has to finish before any scene is constructed. The finalizer disposes
 * every loaded resource.
 */
using Sce.PlayStation.Core;
using Sce.PlayStation.Core.Environment;
using Sce.PlayStation.Core.Audio;
using Sce.PlayStation.Core.Graphics;
using Sce.PlayStation.Core.Imaging;
using Sce.PlayStation.HighLevel.GameEngine2D;
using Sce.PlayStation.HighLevel.GameEngine2D.Base;

namespace PatientZero
{
	public class AppMain
	{
		/// <summary>
		/// Each image is kept both as a Texture2D and as the TextureInfo built from it, because
		/// sprites such as SpriteUV draw from the TextureInfo.
		/// </summary>
		public static Texture2D ImgGameBackground = null;
		public static TextureInfo tiGameBackground = null;

		public static Texture2D ImgBlueBluePill3d = null;
		public static TextureInfo tiBlueBluePill3d = null;

		public static Texture2D ImgBlueRedPill3d = null;
		public static TextureInfo tiBlueRedPill3d = null;

		public static Texture2D ImgBlueYellowPill3d = null;
		public static TextureInfo tiBlueYellowPill3d = null;

		public static Texture2D ImgRedYellowPill3d = null;
		public static TextureInfo tiRedYellowPill3d = null;

		public static Texture2D ImgYellowYellowPill3d = null;
		public static TextureInfo tiYellowYellowPill3d = null;

		public static Texture2D ImgRedRedPill3d = null;
		public static TextureInfo tiRedRedPill3d = null;

		public static Texture2D ImgTitleBackground = null;
		public static TextureInfo tiTitleBackground = null;

		public static Texture2D ImgDigiSplode = null;
		public static TextureInfo tiDigiSplode = null;

		/// <summary>
		/// Tracks are loaded once here, and a scene plays one by creating its own BgmPlayer from
		/// the shared Bgm.
		/// </summary>
		public static Bgm bgmAloop = null;
		public static Bgm bgmAIntro = null;
		public static Bgm bgmBloop = null;
		public static Bgm bgmBIntro = null;
		public static Bgm bgmSuccess = null;
		public static Bgm bgmTitle = null;
		public static Bgm bgmFail = null;

		public static void Main (string[] args)
		{
			// Director.Instance is used at the end of Main and for every scene change, so the
			// director is set up before anything else.
			Director.Initialize(500, 400, null);

			ImgGameBackground = new Texture2D("/Application/Image/gamebackground.jpg", false);
			tiGameBackground = new TextureInfo(ImgGameBackground);

			//rotational 3d pill frames (blue/blue)
			ImgBlueBluePill3d = new Texture2D("/Application/Image/rotate3dbluepill.png", false);
			// Vector2i(5,5) splits the sheet into a 5 by 5 grid, giving 25 tiles that sprites can
			// select by index, and each pill sheet below uses the same grid.
			tiBlueBluePill3d = new TextureInfo(ImgBlueBluePill3d, new Vector2i(5,5));

			//rotational 3d pill frames (blue/red)
			ImgBlueRedPill3d = new Texture2D("/Application/Image/rotate3dblueredpill.png", false);
			tiBlueRedPill3d = new TextureInfo(ImgBlueRedPill3d, new Vector2i(5,5));

			//rotational 3d pill frames (blue/yellow)
			ImgBlueYellowPill3d = new Texture2D("/Application/Image/rotate3dblueyellowpill.png", false);
			tiBlueYellowPill3d = new TextureInfo(ImgBlueYellowPill3d, new Vector2i(5,5));

			//rotational 3d pill frames (red/yellow)
			ImgRedYellowPill3d = new Texture2D("/Application/Image/rotate3dredyellowpill.png", false);
			tiRedYellowPill3d = new TextureInfo(ImgRedYellowPill3d, new Vector2i(5,5));

			//rotational 3d pill frames (yellow/yellow)
			ImgYellowYellowPill3d = new Texture2D("/Application/Image/rotate3dyellowpill.png", false);
			tiYellowYellowPill3d = new TextureInfo(ImgYellowYellowPill3d, new Vector2i(5,5));

			//rotational 3d pill frames (red/red)
			ImgRedRedPill3d = new Texture2D("/Application/Image/rotate3dredpill.png", false);
			tiRedRedPill3d = new TextureInfo(ImgRedRedPill3d, new Vector2i(5,5));

			//five blast textures
			ImgDigiSplode = new Texture2D("/Application/Image/digisplode.png", false);
			// A 5 by 1 grid, so the frames run in a single row across the image.
			tiDigiSplode = new TextureInfo(ImgDigiSplode, new Vector2i(5,1));

			//title background texture
			ImgTitleBackground = new Texture2D("/Application/Image/titlebackground.jpg", false);
			tiTitleBackground = new TextureInfo(ImgTitleBackground);

			//music files
			bgmAloop = new Bgm("/Application/Sound/Bgm/typeAloop.mp3");
			bgmAIntro = new Bgm("/Application/Sound/Bgm/typeAintro.mp3");
			bgmBloop = new Bgm("/Application/Sound/Bgm/typeBloop.mp3");
			bgmBIntro = new Bgm("/Application/Sound/Bgm/typeBintro.mp3");
			bgmSuccess = new Bgm("/Application/Sound/Bgm/Clear.mp3");
			bgmTitle = new Bgm("/Application/Sound/Bgm/Title.mp3");
			bgmFail = new Bgm("/Application/Sound/Bgm/Fail.mp3");

			// The scene is created only after every static field above is assigned, since scene
			// constructors may read them, as TitleScreen's does.
			LogoScreen logoScreen = new LogoScreen();

			Director.Instance.RunWithScene(logoScreen, true);		
		}

		/// <summary>
		/// Disposes each texture, TextureInfo and track that Main loaded, and relies on Main having
		/// assigned every field, because a field that is still null would throw at its Dispose
		/// call.
		/// </summary>
		~AppMain(){
			ImgBlueBluePill3d.Dispose();
			tiBlueBluePill3d.Dispose();
			ImgBlueRedPill3d.Dispose();
			tiBlueRedPill3d.Dispose();
			ImgBlueYellowPill3d.Dispose();
			tiBlueYellowPill3d.Dispose();
			ImgRedYellowPill3d.Dispose();
			tiRedYellowPill3d.Dispose();
			ImgYellowYellowPill3d.Dispose();
			tiYellowYellowPill3d.Dispose();
			ImgRedRedPill3d.Dispose();
			tiRedRedPill3d.Dispose();

			ImgGameBackground.Dispose();
			tiGameBackground.Dispose();

			ImgTitleBackground.Dispose();
			tiTitleBackground.Dispose();

			ImgDigiSplode.Dispose();
			tiDigiSplode.Dispose();

			bgmAloop.Dispose();
			bgmAIntro.Dispose();
			bgmBloop.Dispose();
			bgmBIntro.Dispose();
			bgmSuccess.Dispose();
			bgmTitle.Dispose();
			bgmFail.Dispose();
		}
	}
}
