/*
 * Runs one level of a falling-pill puzzle. The constructor reads the level table at the static
 * level index, copies that level's counts into statics for the Grid, builds sprites, labels,
 * sounds and intro music, and starts the millisecond timers. Each frame, Update does one of three
 * things: it holds the pause overlay, drives the cursor pill from the gamepad and steps the grid,
 * or waits on the game-over box. CheckDrop moves the pill down every 900 ms and hands it to Drop
 * when it lands; Drop writes the pill's halves into grid.matrix and fetches the next pill, or ends
 * the game if the pill lands while still at row 0. The statics level, score, highScore and the two
 * next-level flags outlive the scene, so each new Gamescene continues from where the last one
 * stopped.
 */
using System;
using System.IO;
using Sce.PlayStation.Core;
using Sce.PlayStation.Core.Environment;
using Sce.PlayStation.Core.Graphics;
using Sce.PlayStation.Core.Imaging;
using Sce.PlayStation.Core.Audio;
using Sce.PlayStation.Core.Input;
using Sce.PlayStation.HighLevel.GameEngine2D;
using Sce.PlayStation.HighLevel.GameEngine2D.Base;

namespace PatientZero
{
/// <summary>
/// One instance is one level; GotoNextLevel replaces it with a fresh instance rather than resetting
/// this one.
/// </summary>
public class Gamescene : Scene
    {	
    	
    	#region History_Vars
    	/// <summary>
    	/// Set by Update when Cross is pressed on the next-level dialog, and cleared by
    	/// GotoNextLevel in the same frame. Clearing it stops the scene from being replaced again
    	/// while the 0.3 second transition is still running.
    	/// </summary>
    	public static bool GotoNextLevelFlag = false;
        /// <summary>
        /// Set by CheckforNextLevel once no viruses are left. While it is true, Update stops
        /// handling pill input and waits for Cross.
        /// </summary>
        public static bool showNextLevelDialog = false;
		/// <summary>
		/// Read by LoadHighScoreFile, which also writes it, but only when reading it fails.
		/// </summary>
		public static string SAVE_FILE = "/Documents/highscore.dat";
        public static float gravityDropDelay = 200.0f;
        public static float gravityTicksPassed = 0.0f;
        /// <summary>
        /// Index into currentLevel, so it must be 0 to 20 before a Gamescene is built; the default
        /// -1 would make the constructor's table lookup throw. Update adds one after each cleared
        /// level, and GotoNextLevel sends level 21 to the title screen. For example, clearing index
        /// 20 gives 21, which is never used as an index.
        /// </summary>
        public static int level = -1;
	    /// <summary>
	    /// Both are static, so they survive scene changes; Update copies them into their labels
	    /// every frame.
	    /// </summary>
	    public static float score = 0.0f;
	    public static float highScore = 0.0f;
		/// <summary>
		/// Number of frames a left or right press waits before auto-repeat starts. On the press
		/// frame the delay is reset to 14 and then decremented to 13 in the same frame, so it drops
		/// below zero on the 15th held frame.
		/// </summary>
		private const int curserMoveDelayStart = 14;
		/// <summary>
		/// Repeat counter: each time it goes below zero it is reset to 2 and the pill steps once,
		/// which makes a step on every third frame.
		/// </summary>
		private const int curserMoveAdjustmentStart = 2;
		/// <summary>
		/// Highest frame index the next-pill preview uses. The 5 by 5 sheet has 25 tiles, but the
		/// animation wraps from -1 back to 20, so frames 0 to 20 play.
		/// </summary>
		private const int maxPillRotation = 20;
		/// <summary>
		/// Filled by PopulateLevelInfo with 21 entries, indexed by the static level.
		/// </summary>
		private Level[] currentLevel;
	    /// <summary>
	    /// Must be 1 or 2 when a Gamescene is built; any other value leaves bgm unassigned at the
	    /// constructor's CreatePlayer call. The value also picks the matching loop in
	    /// CheckbgmIntroEnd.
	    /// </summary>
	    public static int musicType = 0;
		/// <summary>
		/// Overwritten from the level table in the constructor; the defaults here only matter
		/// before the first scene is built. virusNumber is the total across the three colours.
		/// </summary>
		public static int virusBlueNumber = 1;
		public static int virusRedNumber = 1;
		public static int virusYellowNumber = 1;
		public static int virusNumber = 4;
		/// <summary>
		/// Starts at Grid.maxGridLevel, then takes the table's value, which runs from 8 down to 4.
		/// </summary>
		public static int GridLevel = Grid.maxGridLevel;
		/// <summary>
		/// Toggled on by Start during play and off by Start in the pause branch of Update.
		/// </summary>
		private bool isPaused = false;
	    /// <summary>
	    /// True from construction until the non-looping intro track reports Stopped.
	    /// </summary>
	    private bool isIntro = false;
		/// <summary>
		/// Per-instance repeat counters that Update shares between Left, Right and Down.
		/// </summary>
		private int curserMoveDelay = curserMoveDelayStart;
		private int curserMoveAdjustment = curserMoveAdjustmentStart;
		/// <summary>
		/// Each Sound gets exactly one player, created in the constructor. Both are disposed in the
		/// finalizer and again on the game-over exit path in Update.
		/// </summary>
		private Sce.PlayStation.Core.Audio.Sound soundRotate;
		public Sce.PlayStation.Core.Audio.SoundPlayer soundPlayerRotate;
		private Sce.PlayStation.Core.Audio.Sound soundMove;
		public Sce.PlayStation.Core.Audio.SoundPlayer soundPlayerMove;
		private Sce.PlayStation.Core.Audio.Sound soundDrop;
		public Sce.PlayStation.Core.Audio.SoundPlayer soundPlayerDrop;
		/// <summary>
		/// bgm and bgmPlayer are swapped between intro, loop, success and fail tracks. Each swap
		/// disposes the old player before creating the new one.
		/// </summary>
		private Sce.PlayStation.Core.Audio.Bgm bgm;
		private Sce.PlayStation.Core.Audio.BgmPlayer bgmPlayer;
		#endregion
		
		//   ################################################################# 
		//   #################################################################
		#region GameScene_Destructor	
		 ~Gamescene()
        {
            // Runs only when the garbage collector finalizes the scene, not when Director replaces
            // it. Each label's FontMap is released here because AddLabel gives every label its
            // own.
            this.soundDrop.Dispose();
            this.soundMove.Dispose();
            this.soundRotate.Dispose();
            this.soundPlayerDrop.Dispose();
            this.soundPlayerMove.Dispose();
            this.soundPlayerRotate.Dispose();
            this.ImgNextPill.Dispose();
            this.tiNextPill.Dispose();
            this.pauseBack.Dispose();
            this.computerFont.Dispose();
            this.currentLevelLabel.FontMap.Dispose();
            this.highScoreLabel.FontMap.Dispose();
            this.highScoreTextLabel.FontMap.Dispose();
            this.PausedLabel.FontMap.Dispose();
            this.scoreLabel.FontMap.Dispose();
            this.virusNumberLabel.FontMap.Dispose();
        }
		#endregion
		
		//   ################################################################# 
		//   #################################################################
		#region GameScene_Constructor
		public Gamescene()
		{
			// The Grid copies the level's values from these statics once, so they are set first.
			this.PopulateLevelInfo();
			// The level index must already be valid here; see the level field.
			virusNumber = this.currentLevel[level].virusNumber;
			virusBlueNumber = this.currentLevel[level].virusBlueNumber;
			virusRedNumber = this.currentLevel[level].virusRedNumber;
			virusYellowNumber = this.currentLevel[level].virusYellowNumber;
			GridLevel = this.currentLevel[level].gridLevel;

			// On a SpriteUV, Scale sets the size in world units, so this makes the background fill
			// 960 by 544. It is added first so that everything added later draws over it.
			SpriteUV background = new SpriteUV(AppMain.tiGameBackground);
			background.Scale = new Vector2(960f, 544f);
			this.AddChild(background);

			// Each grid cell owns a sprite. Adding all of them as children is what makes the grid
			// drawn; the Grid itself is not a node.
			this.grid = new Grid();
			for (int x = 0; x < Grid.gridxnum; x++)
			{
				for (int y = 0; y < Grid.gridynum; y++)
				{ this.AddChild(this.grid.matrix[x, y].sprite); }
			}
			// Ten digisplosion tiles; Update calls Update on the same ten each frame.
			for (int i = 0; i < 10; i++)
			{ this.AddChild(this.grid.digisplosion[i].spritetile); }

			// The cursor holds the falling pill. Its two half sprites are added after the grid so
			// they draw over it.
			this.curser = new Cursor();
			this.AddChild(this.curser.pill1.sprite);
			this.AddChild(this.curser.pill2.sprite);

			// The next-pill preview spins through the frames of a 5 by 5 sheet; checkcurrent3dPill
			// gives it the sheet of the next pill's colours from the six sprites below.
			this.ImgNextPill = new Texture2D("/Application/Image/rotate3dbluepill.png", false);
			// The preview sheet is cut into 25 tiles; TileIndex1D picks which frame is shown.
			this.tiNextPill = new TextureInfo(this.ImgNextPill, new Vector2i(5, 5));
			this.spriteNextPill = new SpriteTile(this.tiNextPill);
			this.spriteNextPill.Scale = new Vector2(128f, 128f);
			this.spriteNextPill.Position = new Vector2(800f, 360f);
			this.AddChild(this.spriteNextPill);
			// These six sprites are never added to the scene; checkcurrent3dPill only reads their
			// TextureInfo.
			this.spriterotateBlueBluepill = new SpriteTile(AppMain.tiBlueBluePill3d);
			this.spriterotateBlueRedpill = new SpriteTile(AppMain.tiBlueRedPill3d);
			this.spriterotateBlueYellowpill = new SpriteTile(AppMain.tiBlueYellowPill3d);
			this.spriterotateRedRedpill = new SpriteTile(AppMain.tiRedRedPill3d);
			this.spriterotateRedYellowpill = new SpriteTile(AppMain.tiRedYellowPill3d);
			this.spriterotateYellowYellowpill = new SpriteTile(AppMain.tiYellowYellowPill3d);

			// One font shared by all labels. AddLabel wraps it in a separate FontMap for each
			// label.
			this.computerFont = new Sce.PlayStation.Core.Imaging.Font(FontAlias.System, 24, FontStyle.Regular);
			this.highScoreTextLabel = this.AddLabel("High Score", 10f, 480f);
			this.highScoreLabel = this.AddLabel(highScore.ToString(), 10f, 440f);
			this.scoreLabel = this.AddLabel(score.ToString(), 10f, 360f);
			// Read after the Grid is built, so it shows the starting virus count.
			this.virusNumberLabel = this.AddLabel(this.grid.virusesLeft.ToString(), 800f, 120f);
			this.currentLevelLabel = this.AddLabel(level.ToString(), 800f, 60f);

			// One panel serves as the pause overlay and the game-over box; Update and Drop lay it out.
			this.pauseBack = new Texture2D("/Application/Image/pauseback.png", false);
			this.spritePauseBack = new SpriteUV(new TextureInfo(this.pauseBack));
			this.spritePauseBack.Visible = false;
			this.AddChild(this.spritePauseBack);
			// Its text becomes the game-over message in Drop.
			this.PausedLabel = this.AddLabel("Paused", 0f, 0f);
			this.PausedLabel.Visible = false;

			this.nextlevelhandler = new NextLevelHandler();
			this.AddChild(this.nextlevelhandler.sprite);
			this.AddChild(this.nextlevelhandler.levelClear);
			this.AddChild(this.nextlevelhandler.touchToContinue);

			this.soundRotate = new Sce.PlayStation.Core.Audio.Sound("/Application/Sound/FX/rotate.wav");
			this.soundPlayerRotate = this.soundRotate.CreatePlayer();
			this.soundMove = new Sce.PlayStation.Core.Audio.Sound("/Application/Sound/FX/move.wav");
			this.soundPlayerMove = this.soundMove.CreatePlayer();
			this.soundDrop = new Sce.PlayStation.Core.Audio.Sound("/Application/Sound/FX/drop.wav");
			this.soundPlayerDrop = this.soundDrop.CreatePlayer();

			// The intro plays once; CheckbgmIntroEnd turns to the loop when it ends.
			if (musicType == 1)
			{ this.bgm = AppMain.bgmAIntro; }
			if (musicType == 2)
			{ this.bgm = AppMain.bgmBIntro; }
			// Loop is off so that Status turns Stopped at the end of the intro, which is the
			// signal CheckbgmIntroEnd polls for.
			this.bgmPlayer = this.bgm.CreatePlayer();
			this.bgmPlayer.Loop = false;
			this.bgmPlayer.Volume = 0.3f;
			this.bgmPlayer.Play();
			this.isIntro = true;

			// Must run after the labels are made, because it writes highScoreLabel.Text.
			this.LoadHighScoreFile();
			// All three timers hold Environment.TickCount in milliseconds. ticks drives gravity in
			// CheckDrop, and pillRotateTicks drives the preview spin.
			this.ticks = System.Environment.TickCount;
			gravityTicksPassed = System.Environment.TickCount;
			this.pillRotateTicks = System.Environment.TickCount;
		}

		/// <summary>
		/// Creates a label at a fixed screen position, adds it to the scene and returns it so the
		/// caller can change Text or Visible later.
		/// </summary>
		private Label AddLabel(string text, float x, float y)
		{
			Label label = new Label();
			label.Text = text;
			label.FontMap = new FontMap(this.computerFont);
			label.Position = new Vector2(x, y);
			this.AddChild(label);
			return label;
		}
		#endregion
		
		//   ################################################################# 
		//   #################################################################
		#region Methods

		public void PopulateLevelInfo()
		{
			// Every entry is constructed first so the field writes below never hit a null slot.
			this.currentLevel = new Level[21];
			
			for(int i = 0; i < 21; i++)
			{
				this.currentLevel[i] = new Level();
			}

			// Each block below fills one level and then advances lIndex. The number of viruses per
			// colour rises by one per level, so virusNumber is three times that count, e.g. level
			// 6 has 3 x 7 = 21.
			int lIndex = 0;
			  
			// gridLevel steps down as the index rises: 8 for indices 0 to 5, 7 for 6 to 9, 6 for
			// 10 to 14, 5 for 15 to 18, and 4 for 19 and 20.
			this.currentLevel[lIndex].gridLevel = 8;
			   this.currentLevel[lIndex].virusNumber = 3;
			   this.currentLevel[lIndex].virusBlueNumber = 1;
			   this.currentLevel[lIndex].virusRedNumber = 1;
			   this.currentLevel[lIndex].virusYellowNumber = 1;
			   lIndex++;
			  
			   this.currentLevel[lIndex].gridLevel = 8;
			   this.currentLevel[lIndex].virusNumber = 6;
			   this.currentLevel[lIndex].virusBlueNumber = 2;
			   this.currentLevel[lIndex].virusRedNumber = 2;
			   this.currentLevel[lIndex].virusYellowNumber = 2;
			   lIndex++;
			   
			   this.currentLevel[lIndex].gridLevel = 8;
			   this.currentLevel[lIndex].virusNumber = 9;
			   this.currentLevel[lIndex].virusBlueNumber = 3;
			   this.currentLevel[lIndex].virusRedNumber = 3;
			   this.currentLevel[lIndex].virusYellowNumber = 3;
			   lIndex++;
			   
			   this.currentLevel[lIndex].gridLevel = 8;
			   this.currentLevel[lIndex].virusNumber = 12;
			   this.currentLevel[lIndex].virusBlueNumber = 4;
			   this.currentLevel[lIndex].virusRedNumber = 4;
			   this.currentLevel[lIndex].virusYellowNumber = 4;
			   lIndex++;
			  
			   this.currentLevel[lIndex].gridLevel = 8;
			   this.currentLevel[lIndex].virusNumber = 15;
			   this.currentLevel[lIndex].virusBlueNumber = 5;
			   this.currentLevel[lIndex].virusRedNumber = 5;
			   this.currentLevel[lIndex].virusYellowNumber = 5;
			   lIndex++;
			   this.currentLevel[lIndex].gridLevel = 8;
			   this.currentLevel[lIndex].virusNumber = 18;
			   this.currentLevel[lIndex].virusBlueNumber = 6;
			   this.currentLevel[lIndex].virusRedNumber = 6;
			   this.currentLevel[lIndex].virusYellowNumber = 6;
			   	lIndex++;
			   this.currentLevel[lIndex].gridLevel = 7;
			   this.currentLevel[lIndex].virusNumber = 21;
			   this.currentLevel[lIndex].virusBlueNumber = 7;
			   this.currentLevel[lIndex].virusRedNumber = 7;
			   this.currentLevel[lIndex].virusYellowNumber = 7;
			   	lIndex++;
			   this.currentLevel[lIndex].gridLevel = 7;
			   this.currentLevel[lIndex].virusNumber = 24;
			   this.currentLevel[lIndex].virusBlueNumber = 8;
			   this.currentLevel[lIndex].virusRedNumber = 8;
			   this.currentLevel[lIndex].virusYellowNumber = 8;
			    lIndex++;
			   this.currentLevel[lIndex].gridLevel = 7;
			   this.currentLevel[lIndex].virusNumber = 27;
			   this.currentLevel[lIndex].virusBlueNumber = 9;
			   this.currentLevel[lIndex].virusRedNumber = 9;
			   this.currentLevel[lIndex].virusYellowNumber = 9;
			    lIndex++;
			   this.currentLevel[lIndex].gridLevel = 7;
			   this.currentLevel[lIndex].virusNumber = 30;
			   this.currentLevel[lIndex].virusBlueNumber = 10;
			   this.currentLevel[lIndex].virusRedNumber = 10;
			   this.currentLevel[lIndex].virusYellowNumber = 10;
			    lIndex++;
			   this.currentLevel[lIndex].gridLevel = 6;
			   this.currentLevel[lIndex].virusNumber = 33;
			   this.currentLevel[lIndex].virusBlueNumber = 11;
			   this.currentLevel[lIndex].virusRedNumber = 11;
			   this.currentLevel[lIndex].virusYellowNumber = 11;
			    lIndex++;
			   this.currentLevel[lIndex].gridLevel = 6;
			   this.currentLevel[lIndex].virusNumber = 36;
			   this.currentLevel[lIndex].virusBlueNumber = 12;
			   this.currentLevel[lIndex].virusRedNumber = 12;
			   this.currentLevel[lIndex].virusYellowNumber = 12;
			    lIndex++;
			   this.currentLevel[lIndex].gridLevel = 6;
			   this.currentLevel[lIndex].virusNumber = 39;
			   this.currentLevel[lIndex].virusBlueNumber = 13;
			   this.currentLevel[lIndex].virusRedNumber = 13;
			   this.currentLevel[lIndex].virusYellowNumber = 13;
			    lIndex++;
			   this.currentLevel[lIndex].gridLevel = 6;
			   this.currentLevel[lIndex].virusNumber = 42;
			   this.currentLevel[lIndex].virusBlueNumber = 14;
			   this.currentLevel[lIndex].virusRedNumber = 14;
			   this.currentLevel[lIndex].virusYellowNumber = 14;
			    lIndex++;
			   this.currentLevel[lIndex].gridLevel = 6;
			   this.currentLevel[lIndex].virusNumber = 45;
			   this.currentLevel[lIndex].virusBlueNumber = 15;
			   this.currentLevel[lIndex].virusRedNumber = 15;
			   this.currentLevel[lIndex].virusYellowNumber = 15;
			    lIndex++;
			   this.currentLevel[lIndex].gridLevel = 5;
			   this.currentLevel[lIndex].virusNumber = 48;
			   this.currentLevel[lIndex].virusBlueNumber = 16;
			   this.currentLevel[lIndex].virusRedNumber = 16;
			   this.currentLevel[lIndex].virusYellowNumber = 16;
			     lIndex++;
			   this.currentLevel[lIndex].gridLevel = 5;
			   this.currentLevel[lIndex].virusNumber = 51;
			   this.currentLevel[lIndex].virusBlueNumber = 17;
			   this.currentLevel[lIndex].virusRedNumber = 17;
			   this.currentLevel[lIndex].virusYellowNumber = 17;
			      lIndex++;
			   this.currentLevel[lIndex].gridLevel = 5;
			   this.currentLevel[lIndex].virusNumber = 54;
			   this.currentLevel[lIndex].virusBlueNumber = 18;
			   this.currentLevel[lIndex].virusRedNumber = 18;
			   this.currentLevel[lIndex].virusYellowNumber = 18;
			      lIndex++;
			   this.currentLevel[lIndex].gridLevel = 5;
			   this.currentLevel[lIndex].virusNumber = 57;
			   this.currentLevel[lIndex].virusBlueNumber = 19;
			   this.currentLevel[lIndex].virusRedNumber = 19;
			   this.currentLevel[lIndex].virusYellowNumber = 19;
			      lIndex++;
			   this.currentLevel[lIndex].gridLevel = 4;
			   this.currentLevel[lIndex].virusNumber = 60;
			   // The last two levels use identical values.
			   this.currentLevel[lIndex].virusBlueNumber = 20;
			   this.currentLevel[lIndex].virusRedNumber = 20;
			   this.currentLevel[lIndex].virusYellowNumber = 20;
			     lIndex++;
			   this.currentLevel[lIndex].gridLevel = 4;
			   this.currentLevel[lIndex].virusNumber = 60;
			   this.currentLevel[lIndex].virusBlueNumber = 20;
			   this.currentLevel[lIndex].virusRedNumber = 20;
			   // Index 20 is the last entry, so lIndex is not advanced after it.
			   this.currentLevel[lIndex].virusYellowNumber = 20;
		}
		
	  /// <summary>
	  /// Polled each frame by Update. Once the non-looping intro player reports Stopped, it
	  /// disposes that player and starts the looping track that matches musicType. A paused intro
	  /// reports Paused rather than Stopped, so pausing does not trigger the switch. After eexit is
	  /// set the method does nothing, which keeps the success music from being replaced.
	  /// </summary>
	  public void CheckbgmIntroEnd()
      {
		if( eexit == false )
		{  
		  if (isIntro == true)
		  {
			
			if (this.bgmPlayer.Status == Sce.PlayStation.Core.Audio.BgmStatus.Stopped)
				{
				  isIntro = false;
					  
				  if (musicType == 1)
				  { this.bgm = AppMain.bgmAloop; }
					
				  if (musicType == 2)
				  { this.bgm = AppMain.bgmBloop; } 
				  
				  this.bgmPlayer.Dispose();
			      this.bgmPlayer = this.bgm.CreatePlayer();
			      this.bgmPlayer.Loop = true;
			      this.bgmPlayer.Volume = 0.3f;
				  this.bgmPlayer.Play();
		  }
		  }
		}
	  }
		
	        /// <summary>
	        /// Chooses the preview sheet from the next pill's two colour codes, 1, 2 or 3, matched
	        /// to the sprite names as 3 Blue, 2 Red and 1 Yellow. Order within the pair does not
	        /// matter: for example, both (3,2) and (2,3) select the BlueRed sheet. A code outside 1
	        /// to 3 leaves the current sheet in place. The frame index is reapplied after the swap
	        /// so the spin continues at the same frame.
	        /// </summary>
	        public void checkcurrent3dPill()
		  {			    
			  if (this.curser.nextPill[0] == 3)
			  {
				  if (this.curser.nextPill[1] == 3)
				  { this.spriteNextPill.TextureInfo = spriterotateBlueBluepill.TextureInfo; }
				  else if (this.curser.nextPill[1] == 2)
				  { this.spriteNextPill.TextureInfo = spriterotateBlueRedpill.TextureInfo; }
				  else if (this.curser.nextPill[1] == 1)
				  { this.spriteNextPill.TextureInfo = spriterotateBlueYellowpill.TextureInfo; }
			  }
			  
			  if (this.curser.nextPill[0] == 2)
			  {
				  if (this.curser.nextPill[1] == 2)
				  { this.spriteNextPill.TextureInfo = spriterotateRedRedpill.TextureInfo; }
				  else if (this.curser.nextPill[1] == 3)
				  { this.spriteNextPill.TextureInfo = spriterotateBlueRedpill.TextureInfo; }
				  else if (this.curser.nextPill[1] == 1)
				  { this.spriteNextPill.TextureInfo = spriterotateRedYellowpill.TextureInfo; }
			  }
			  
			  if (this.curser.nextPill[0] == 1)
			  {
				  if (this.curser.nextPill[1] == 1)
				  { this.spriteNextPill.TextureInfo = spriterotateYellowYellowpill.TextureInfo; }
				  else if (this.curser.nextPill[1] == 3)
				  { this.spriteNextPill.TextureInfo = spriterotateBlueYellowpill.TextureInfo; }
				  else if (this.curser.nextPill[1] == 2)
				  { this.spriteNextPill.TextureInfo = spriterotateRedYellowpill.TextureInfo; }
			  }

			  this.spriteNextPill.TileIndex1D = this.currentPillRotation;
             } 
      /// <summary>
      /// Steps the preview back one frame whenever more than pillRotateDelay ms have passed since
      /// the last step. The sequence runs 1, 0, 20, 19, and so on, because -1 wraps to
      /// maxPillRotation.
      /// </summary>
      public void checkNextPillRotation ()
	  {
		// Both values are milliseconds from Environment.TickCount, stored as float.
		float elapsed = System.Environment.TickCount - this.pillRotateTicks;

		          if (elapsed > this.pillRotateDelay)
		          {
			        this.pillRotateTicks = System.Environment.TickCount;
				    this.currentPillRotation = this.currentPillRotation - 1;
	                if (this.currentPillRotation < 0)
 	                {
		              this.currentPillRotation = maxPillRotation;
	                }
			        this.spriteNextPill.TileIndex1D = this.currentPillRotation;
		          }    
	  }
        /// <summary>
        /// Reads the file line by line, and each line overwrites highScore, so the last line wins.
        /// An empty file leaves highScore unchanged. Any exception, such as a missing file or a
        /// line Convert.ToSingle cannot parse, falls into the catch, which recreates the file.
        /// </summary>
        public void LoadHighScoreFile()
        {
            try
            {
                using (StreamReader reader = new StreamReader(SAVE_FILE))
                {
                    string str;

                    while ((str = reader.ReadLine()) != null)
                    {
                        highScore = Convert.ToSingle(str);
                        highScoreLabel.Text = highScore.ToString();
                    }
                }
            }
            catch
            {
                // This rewrites the file from scratch. If the current score is above 1200 it
                // writes that score, but highScore and its label are left as they were. Otherwise
                // it writes 1200 and sets highScore to 1200 as well.
                using (StreamWriter writer = new StreamWriter(SAVE_FILE))
                {
                    if (score > 1200)
                        writer.Write(score.ToString());
                    else
                    {
                        highScoreLabel.Text = "1200";
                        highScore = 1200;
                        writer.Write("1200");
                    }
                }
            }
        }
		/// <summary>
		/// Called each frame from Update's gameplay block.
		/// </summary>
		public void CheckforNextLevel()
		{
			if (grid.virusesLeft < 1)
            {
                // Setting the count back to 1 keeps this branch from firing again. Setting eexit
                // stops the gameplay block in Update, including this call, from the next frame on.
                grid.virusesLeft = 1;
				eexit = true;

               // The old player is stopped and disposed before the looping success track replaces
               // it.
               bgmPlayer.Stop();
        	   this.bgmPlayer.Dispose();
		       this.bgm = AppMain.bgmSuccess;
		       this.bgmPlayer = this.bgm.CreatePlayer();
		       this.bgmPlayer.Loop = true;
		       this.bgmPlayer.Volume = 0.3f;
			   this.bgmPlayer.Play();	

				showNextLevelDialog = true;
                nextlevelhandler.ShowNextLevelDialog();
			}
		}
		/// <summary>
		/// Called from Update in the frame that sets GotoNextLevelFlag, after level has already
		/// been incremented. The new Gamescene builds its own music player, so this one is disposed
		/// first. For example, clearing index 20 makes level 21, which goes to the TitleScreen
		/// instead of another level.
		/// </summary>
		public void GotoNextLevel()
        {
          this.bgmPlayer.Dispose();
		  GotoNextLevelFlag = false;
		  if (level == 21)
          {
			  Director.Instance.ReplaceScene (new TransitionSolidFade(new TitleScreen()){ Duration = 0.3f
              });
		  }
		  else
		  {
			Director.Instance.ReplaceScene (new TransitionSolidFade(new Gamescene()){ Duration = 0.3f
            });
		  }
		}
        /// <summary>
        /// Runs three exclusive states each frame: paused, playing while not game over, and game
        /// over. In the paused branch, the rotate sound plays on only one frame, because Pause
        /// moves the music out of Playing and the check fails from then on.
        /// </summary>
        public override void Update(float dt)
        {
            if(this.isPaused)
            {
                this.spritePauseBack.Scale = new Vector2(2f,2f);
                this.spritePauseBack.Position = new Vector2(194f,14f);
                this.spritePauseBack.Visible = true;
				this.PausedLabel.Position = new Vector2(this.spritePauseBack.Position.X + 212, this.spritePauseBack.Position.Y + 212);
                this.PausedLabel.Visible = true;
				
                if (bgmPlayer.Status == Sce.PlayStation.Core.Audio.BgmStatus.Playing)
				{
					this.soundPlayerRotate.Play();
					this.bgmPlayer.Pause();
				}
				
                // ButtonsDown only reports buttons newly pressed this frame. The Start press that
                // paused the game in the previous frame therefore does not immediately unpause it.
                GamePadButtons buttonsDown = GamePad.GetData(0).ButtonsDown;
                if ((buttonsDown & GamePadButtons.Start) == GamePadButtons.Start)
                {
                    this.isPaused = false;
                    this.spritePauseBack.Visible = false;
                    this.PausedLabel.Visible = false;
                    this.bgmPlayer.Resume();
                }
            }
            else
			{
	        if(!isGameover){
            // ButtonsDown holds new presses and drives single actions; Buttons holds everything
            // still held down and drives the repeat and soft-drop logic.
            GamePadButtons currkeydown = GamePad.GetData(0).ButtonsDown;
            GamePadButtons currkey = GamePad.GetData(0).Buttons;
			
			// Cross on the dialog advances the level and flags the scene change, which runs a few
			// lines below in the same frame.
			if (showNextLevelDialog == true)
			{ 
				  if ((currkeydown & GamePadButtons.Cross ) == GamePadButtons.Cross)
		          { 
					    showNextLevelDialog = false;
						level++;
                        GotoNextLevelFlag = true;		
					}
			}
            if (GotoNextLevelFlag == true)
            {
			   GotoNextLevel();
			}
			// While the dialog is up, the handler's sprite is repositioned and ShowNextLevelDialog
			// is called every frame, and no pill input is read.
			if (showNextLevelDialog == true)
 			{   
				this.nextlevelhandler.sprite.Position = new Vector2(this.nextlevelhandler.x, this.nextlevelhandler.y); 
				this.nextlevelhandler.ShowNextLevelDialog();
			}
			else
			{
	            if ((currkeydown & GamePadButtons.Start ) == GamePadButtons.Start) 
		        { this.isPaused = true; }
								
	            // Each of these buttons rotates once. Pressing two buttons from the same group in
	            // one frame rotates twice.
	            if ((currkeydown & GamePadButtons.Cross) == GamePadButtons.Cross) { this.RotateLeft (); }
	            if ((currkeydown & GamePadButtons.Triangle) == GamePadButtons.Triangle) { this.RotateLeft (); }
				if ((currkeydown & GamePadButtons.L) == GamePadButtons.L) { this.RotateLeft (); }
				if ((currkeydown & GamePadButtons.Circle) == GamePadButtons.Circle) { this.RotateRight (); }
	            if ((currkeydown & GamePadButtons.Square) == GamePadButtons.Square) { this.RotateRight (); }
				if ((currkeydown & GamePadButtons.R) == GamePadButtons.R) { this.RotateRight (); }

	            // A new Down press sets the counter to 0, so the held check below drops it below
	            // zero and steps at once; after that it steps on every third frame.
	            if ((currkeydown & GamePadButtons.Down) == GamePadButtons.Down) {
	                this.curserMoveAdjustment = 0;                
	            }

	            if ((currkey & GamePadButtons.Down) == GamePadButtons.Down) 
	            {
		            this.curserMoveAdjustment--;
		            if (this.curserMoveAdjustment < 0) {
			            this.curserMoveAdjustment = 2;
			            // Only once the pill has entered the grid (y above 0). Each step resets
			            // the gravity timer so the timed fall waits a full 900 ms again, and
			            // CheckDrop lands the pill at once if it is now resting.
			            if (this.curser.y > 0)
			            {
                            this.curser.y += 1;
                            this.curser.ydrops -= 1;
                            this.ticks = System.Environment.TickCount;
                           	this.CheckDrop ();
                            this.curser.Update ();
			            }
		            }
	            }

                // Up has no repeat counter, so while held it moves the pill down one row on every
                // frame.
                if ((currkey & GamePadButtons.Up) == GamePadButtons.Up) 
                {
		            if (this.curser.y > 0)
		            {
                        this.curser.y += 1;
                        this.curser.ydrops -= 1;
                        this.ticks = System.Environment.TickCount;
                       	this.CheckDrop ();
                        this.curser.Update ();
		            }
	            }

                // The press itself moves one column at once and resets both counters. Worked
                // example for the held branch: the delay goes 13 to 0 over frames 1 to 14, clamps
                // on frame 15, then the counter goes 2 to 1 to 0 to -1. The first repeat step
                // lands on frame 17, and then one follows every third frame.
                if ((currkeydown & GamePadButtons.Right) == GamePadButtons.Right) 
                {
		            this.curserMoveDelay = curserMoveDelayStart;
		            this.curserMoveAdjustment = 2;
					this.CheckRightColide();
	            }
                if ((currkey & GamePadButtons.Right) == GamePadButtons.Right )
                {									
		            this.curserMoveDelay--;
		            if (this.curserMoveDelay < 0) {
			            this.curserMoveDelay = 0;
			            this.curserMoveAdjustment--;
			            if (this.curserMoveAdjustment < 0) {
				            this.curserMoveAdjustment = 2;
					        this.CheckRightColide();
			            }
		            }
	            }

                // Unlike Right, a Left press resets only the delay. The repeat counter keeps
                // whatever value Right or Down left, so the first repeated step comes 15 to 17
                // frames after the press.
                if ((currkeydown & GamePadButtons.Left) == GamePadButtons.Left) 
                {
		            this.curserMoveDelay = curserMoveDelayStart;
					this.CheckLeftColide();
	            }
                if ((currkey & GamePadButtons.Left) == GamePadButtons.Left) 
                {
		            this.curserMoveDelay--;
		            if (this.curserMoveDelay < 0) {
			            this.curserMoveDelay = 0;
			            this.curserMoveAdjustment--;
			            if (this.curserMoveAdjustment < 0) {
				            this.curserMoveAdjustment = 2;
					        this.CheckLeftColide();
			            }
		            }
		        }
				
		    // Only the input handling above runs after eexit is set; this block stops. CheckDrop
		    // runs before the grid methods so that a pill placed by Drop this frame is already in
		    // grid.matrix when they run.
		    if (eexit == false)
			{ 
            this.CheckDrop();
			this.grid.CheckForFallingPieces();
            this.grid.DeleteMarked();
            this.grid.Drawgrid();
			
			this.curser.Update();
            this.currentLevelLabel.Text = level.ToString();
            this.highScoreLabel.Text = highScore.ToString();
            this.scoreLabel.Text = score.ToString();
            this.virusNumberLabel.Text = this.grid.virusesLeft.ToString();

            // Placed after the label updates, so the frame that clears the level still shows the
            // final counts.
            this.CheckforNextLevel();
            
            this.checkNextPillRotation();

            this.checkcurrent3dPill();
																			
			this.CheckbgmIntroEnd();
								
			for (int i = 0; i < 10; i++)
            { this.grid.digisplosion[i].Update(); }
			}
		    }
	        }

        // The game-over branch is reached only after Drop has set isGameover. eexit makes the
        // disposal and the switch to the TitleScreen happen once, and only if the current scene is
        // running.
        if(this.isGameover)
        { 
			if ((GamePad.GetData(0).ButtonsDown & GamePadButtons.Cross) == GamePadButtons.Cross) 
            {
			  if (eexit == false)
			  {   
				  this.bgmPlayer.Dispose();
				  this.soundDrop.Dispose();
                  this.soundMove.Dispose();
                  this.soundRotate.Dispose();
                  this.soundPlayerDrop.Dispose();
                  this.soundPlayerMove.Dispose();
                  this.soundPlayerRotate.Dispose();
				  if (Director.Instance.CurrentScene.IsRunning)
				  {
						Director.Instance.ReplaceScene(new TitleScreen());
					    eexit = true;
				  }
			  }
            }
			
        }
            }
		}
		
        /// <summary>
        /// Applies timed gravity, then tests whether the pill must land. The pill's lower row sits
        /// at y-1 and its upper cell at y-2, which is where Drop writes them, so the tests look at
        /// row y, the row it would fall into. For example, with y at 5 and a horizontal pill in row
        /// 4, a filled cell at (x,5) lands the pill in row 4.
        /// </summary>
        public void CheckDrop()
        {
            float elapsed = System.Environment.TickCount - this.ticks;
            // 900 ms between timed falls. ticks is also reset by manual drops and by Drop.
            if (elapsed > 900f)
            {
                this.ticks = System.Environment.TickCount;
                this.curser.y++;
                this.curser.ydrops--;
                this.curser.Update();
            }

            // Reaching gridynum means the lower row is already the grid's last row. Drop resets y
            // to 0, which keeps the later tests from indexing row gridynum.
            if (this.curser.y == Grid.gridynum)
            {
                this.Drop();
            }
            // The same test catches a newly spawned pill, still at y 0, whose column has a filled
            // row 0. That call to Drop takes the game-over path.
            if ((this.curser.matrix[1, 0] > 0) && (this.grid.matrix[this.curser.x, this.curser.y].color > 0))
            {
                this.Drop();
            }
            if ((this.curser.matrix[1, 1] > 0) && (this.grid.matrix[this.curser.x +1, this.curser.y].color > 0))
            {
                this.Drop();
            }
        }
        /// <summary>
        /// Rotates the pill one step clockwise in currentRotation, then takes the rotation back
        /// whenever the new shape does not fit. A horizontal shape in the last column is first
        /// moved one column left. A shape that hits the grid on the right side is moved one column
        /// left if x is above 0 and tested again. Collision tests use the same rows as CheckDrop (y
        /// and y-1). The rotate sound plays only when the rotation stands.
        /// </summary>
        public void RotateRight()
        {
            bool flag = false;
            // A pill at y 0 has not entered the grid, so it cannot rotate.
            if (this.curser.y > 0)
            {
                this.curser.currentRotation++;
                this.curser.Rotate();
                flag = true;
                // In row 1, rotation is kept only when x is 5 or 6; anywhere else it is taken
                // back.
                if (this.curser.y == 1)
                {
                    if ((this.curser.x != 5) && (this.curser.x != 6))
                    {
                        this.curser.currentRotation--;
                        this.curser.Rotate();
                        flag = false;
                    }
                }

                // A right half in column gridxnum-1 would put its cell outside the grid, so the
                // pill is moved left by one. If the lower-left cell is then blocked, both the
                // rotation and the move are taken back.
                if ((this.curser.matrix[1, 1] > 0) && (this.curser.x == (Grid.gridxnum - 1)))
                {
                    this.curser.x--;
                    if ((this.curser.matrix[1, 0] > 0) && (this.grid.matrix[this.curser.x, this.curser.y].color > 0))
                    {
                        this.curser.currentRotation--;
                        this.curser.Rotate();
                        this.curser.x++;
                        flag = false;
                    }
                }
                if ((this.curser.matrix[0, 0] > 0) && (this.grid.matrix[this.curser.x, this.curser.y - 1].color > 0))
                {
                    this.curser.currentRotation--;
                    this.curser.Rotate();
                    flag = false;
                }
                if ((this.curser.matrix[1, 0] > 0) && (this.grid.matrix[this.curser.x, this.curser.y].color > 0))
                {
                    this.curser.currentRotation--;
                    this.curser.Rotate();
                    flag = false;
                }
                // The first test below restores the original x along with the rotation. The second
                // takes back only the rotation.
                if ((this.curser.matrix[1, 1] > 0) && (this.grid.matrix[this.curser.x +1, this.curser.y].color > 0))
                {
                    int xBefore = this.curser.x;
                    if (this.curser.x > 0)
                    {
                        this.curser.x--;
                    }
                    if ((this.curser.matrix[1, 0] > 0) && (this.grid.matrix[this.curser.x, this.curser.y].color > 0))
                    {
                        this.curser.currentRotation--;
                        this.curser.Rotate();
                        this.curser.x = xBefore;
                        flag = false;
                    }
                    if ((this.curser.matrix[1, 1] > 0) && (this.grid.matrix[this.curser.x + 1, this.curser.y].color > 0))
                    {
                        this.curser.currentRotation--;
                        this.curser.Rotate();
                        flag = false;
                    }
                }
            }
            if (flag)
            {
                this.soundPlayerRotate.Play();
            }
        }

        /// <summary>
        /// Mirror of RotateRight: it turns the pill the other way in currentRotation and applies
        /// the same fit tests, with each undo stepping currentRotation forward again.
        /// </summary>
        public void RotateLeft()
        {
            bool flag = false;
            if (this.curser.y > 0)
            {
                flag = true;
                this.curser.currentRotation--;
                this.curser.Rotate();
                if (this.curser.y == 1)
                {
                    if ((this.curser.x != 5) && (this.curser.x != 6))
                    {
                        this.curser.currentRotation++;
                        this.curser.Rotate();
                        flag = false;
                    }
                }
                if ((this.curser.matrix[1, 1] > 0) && (this.curser.x == (Grid.gridxnum - 1)))
                {
                    this.curser.x--;
                    if ((this.curser.matrix[1, 0] > 0) && (this.grid.matrix[this.curser.x, this.curser.y].color > 0))
                    {
                        this.curser.currentRotation++;
                        this.curser.Rotate();
                        this.curser.x++;
                        flag = false;
                    }
                }
                if ((this.curser.matrix[0, 0] > 0) && (this.grid.matrix[this.curser.x, this.curser.y - 1].color > 0))
                {
                    this.curser.currentRotation++;
                    this.curser.Rotate();
                    flag = false;
                }
                if ((this.curser.matrix[1, 0] > 0) && (this.grid.matrix[this.curser.x, this.curser.y].color > 0))
                {
                    this.curser.currentRotation++;
                    this.curser.Rotate();
                    flag = false;
                }
                if ((this.curser.matrix[1, 1] > 0) && (this.grid.matrix[this.curser.x + 1 , this.curser.y].color > 0))
                {
                    int xBefore = this.curser.x;
                    if (this.curser.x > 0)
                    {
                        this.curser.x--;
                    }
                    if ((this.curser.matrix[1, 0] > 0) && (this.grid.matrix[this.curser.x, this.curser.y].color > 0))
                    {
                        this.curser.x = xBefore;
                        this.curser.currentRotation++;
                        this.curser.Rotate();
                        flag = false;
                    }
                    if ((this.curser.matrix[1, 1] > 0) && (this.grid.matrix[this.curser.x + 1, this.curser.y].color > 0))
                    {
                        this.curser.currentRotation++;
                        this.curser.Rotate();
                        flag = false;
                    }
                }
            }
            if (flag)
            {
                this.soundPlayerRotate.Play();
            }
        }

        /// <summary>
        /// Called from CheckDrop when the pill can fall no further. At y 0 the pill never entered
        /// the grid, so the game ends: the pause panel and label are reused as a game-over box, and
        /// the fail track replaces the music if it was playing.
        /// </summary>
        public void Drop()
        {
            if (this.curser.y == 0)
            {

                this.spritePauseBack.Scale = new Vector2(1f, 1f);
                this.spritePauseBack.Pivot = new Vector2(0.5f, 0.5f);
                this.spritePauseBack.Position = new Vector2(334f, 140f);
                this.spritePauseBack.Visible = true;
                this.PausedLabel.Position = new Vector2(this.spritePauseBack.Position.X + 42, this.spritePauseBack.Position.Y + 145);
                this.PausedLabel.Text = "Game Over \nPress X To \n Continue";
                this.PausedLabel.Visible = true;
                isGameover = true;
                if (bgmPlayer.Status == Sce.PlayStation.Core.Audio.BgmStatus.Playing)
				{
				  this.bgmPlayer.Stop();
        		  this.bgmPlayer.Dispose();
		          this.bgm = AppMain.bgmFail;
				  this.bgmPlayer = this.bgm.CreatePlayer();
				  this.bgmPlayer.Loop = false;
				  this.bgmPlayer.Volume = 0.3f;
				  this.bgmPlayer.Play();
				}
            }
            else
            {
                // Resetting ticks gives the next pill a full 900 ms before its first timed fall.
                this.soundPlayerDrop.Play();
                gravityTicksPassed = System.Environment.TickCount;
                this.ticks = System.Environment.TickCount;

                // Cursor row 1 maps to grid row y-1 and row 0 maps to y-2. Each placed cell is
                // typed as a pill and cleared of any pending delete mark.
                if (this.curser.matrix[1, 0] > 0)
                {
                    this.grid.matrix[this.curser.x, this.curser.y - 1].color = this.curser.matrix[1, 0];
                    this.grid.matrix[this.curser.x, this.curser.y - 1].type = (int)Matrix.Type.PILL;
                    this.grid.matrix[this.curser.x, this.curser.y - 1].markForDelete = false;
                }
                if (this.curser.matrix[1, 1] > 0)
                {
                    this.grid.matrix[this.curser.x + 1, this.curser.y - 1].color = this.curser.matrix[1, 1];
                    this.grid.matrix[this.curser.x + 1, this.curser.y - 1].type = (int)Matrix.Type.PILL;
                    this.grid.matrix[this.curser.x + 1, this.curser.y - 1].markForDelete = false;
                }
                if (this.curser.matrix[0, 0] > 0)
                {
                    this.grid.matrix[this.curser.x, this.curser.y - 2].color = this.curser.matrix[0, 0];
                    this.grid.matrix[this.curser.x, this.curser.y - 2].type = (int)Matrix.Type.PILL;
                    this.grid.matrix[this.curser.x, this.curser.y - 2].markForDelete = false;
                }

                // attached links the two halves by naming the side where the other half lies.
                if ((this.curser.matrix[1, 0] > 0) && (this.curser.matrix[1, 1] > 0))
                {
                    this.grid.matrix[this.curser.x, this.curser.y - 1].attached = (int)Matrix.Attached.RIGHT;
                    this.grid.matrix[this.curser.x + 1, this.curser.y - 1].attached = (int)Matrix.Attached.LEFT;
                }
                if ((this.curser.matrix[1, 0] > 0) && (this.curser.matrix[0, 0] > 0))
                {
                    this.grid.matrix[this.curser.x, this.curser.y - 1].attached = (int)Matrix.Attached.TOP;
                    this.grid.matrix[this.curser.x, this.curser.y - 2].attached = (int)Matrix.Attached.BOTTOM;
                }

                // Putting the cursor back at row 0 with ydrops 9 starts the next pill. GetNext
                // then moves to the following pill, so the preview shows the one after it.
                this.curser.y = 0;
                this.curser.ydrops = 9;
                this.curser.GetNext();
            }
        }

       /// <summary>
       /// Moves the pill one column left when x is not 0, the pill is in the grid, and the cell its
       /// lower-left half would enter at (x-1,y) is empty. The move is taken back if the upper cell
       /// then hits a filled cell at (x,y-1), or if the pill has an upper cell, sits in row 1 and
       /// has moved below column 5. The move sound plays only when the pill stays moved.
       /// </summary>
       public void CheckLeftColide()
        {
            bool flag = false;
            if (this.curser.x != 0)
            {
                if (this.curser.y > 0)
                {
                    if (this.grid.matrix[this.curser.x - 1, this.curser.y].color == 0)
                    {
                        this.curser.x--;
                        flag = true;
                        if (this.curser.x != 0)
                        {
                            if ((this.grid.matrix[this.curser.x, this.curser.y - 1].color > 0) && (this.curser.matrix[0, 0] > 0))
                            {
                                this.curser.x++;
                                flag = false;
                            }
                            else if ((this.curser.matrix[0, 0] > 0) && (this.curser.x < 5) && (this.curser.y == 1))
                            {
                                this.curser.x++;
                                flag = false;
                            }
                        }
                    }
                }
            }

            // This test runs whenever x is 0 after the step above, whether or not the pill just
            // moved there. It covers the upper-cell test that the block above skips at column 0.
            if (this.curser.x == 0)
            {
                if ((this.curser.y > 0) && (this.curser.matrix[0, 0] > 0) && (this.grid.matrix[this.curser.x, this.curser.y - 1].color > 0))
                {
                    this.curser.x++;
                    flag = false;
                }
            }

            if (flag)
            {
                this.soundPlayerMove.Play();
            }
        }

        /// <summary>
        /// Moves the pill one column right when it is in the grid. Below column gridxnum-2, the
        /// pill moves if (x+1,y) is empty and is moved back if its right half or its upper cell
        /// then collides. At column gridxnum-2, a horizontal pill already has its right half in the
        /// last column, so only a pill with no right half can step into that column.
        /// </summary>
        public void CheckRightColide()
        {
            bool flag = false;
            if (this.curser.y > 0)
            {
                if (this.curser.x < (Grid.gridxnum - 2))
                {
                    if (this.grid.matrix[this.curser.x + 1, this.curser.y].color == 0)
                    {
                        this.curser.x++;
                        flag = true;
                        if ((this.curser.matrix[1, 1] > 0) && (this.grid.matrix[this.curser.x + 1, this.curser.y].color > 0))
                        {
                            this.curser.x--;
                            flag = false;
                        }
                        if ((this.curser.matrix[0, 0] > 0) && (this.grid.matrix[this.curser.x , this.curser.y - 1].color > 0))
                        {
                            this.curser.x--;
                            flag = false;
                        }
                    }

                    // A pill with an upper cell at column 7 in row 1 is moved back one column,
                    // whether or not it moved this call.
                    if (this.curser.matrix[0, 0] > 0)
                    {
                        if (this.curser.x == 7)
                        {
                            if (this.curser.y == 1)
                            {
                                this.curser.x--;
                                flag = false;
                            }
                        }
                    }
                }
                else if (this.curser.x == (Grid.gridxnum - 2))
                {
                    // The last-column step is taken back if the upper cell or the lower cell at
                    // the new x is filled.
                    if (this.curser.matrix[1, 1] == 0)
                    {
                        this.curser.x++;
                        flag = true;
                        if ((this.curser.matrix[0, 0] > 0) && (this.grid.matrix[this.curser.x, this.curser.y - 1].color > 0))
                        {
                            this.curser.x--;
                            flag = false;
                        }
                        else if (this.grid.matrix[this.curser.x, this.curser.y].color > 0)
                        {
                            this.curser.x--;
                            flag = false;
                        }
                    }
                }
            }

            if (flag)
            {
                this.soundPlayerMove.Play();
            }
        }
		#endregion
		#region declarations
		private Sce.PlayStation.Core.Imaging.Font computerFont;
        private Label highScoreTextLabel;
        private Label highScoreLabel;
        private Label scoreLabel;
        private Label virusNumberLabel;
        private Label currentLevelLabel;
        private Label PausedLabel;
	    private Cursor curser;
	    /// <summary>
	    /// Milliseconds between preview frames in checkNextPillRotation.
	    /// </summary>
	    private float pillRotateDelay = 30.0f;
		/// <summary>
		/// Current preview frame, 0 to maxPillRotation. checkNextPillRotation steps it, and
		/// checkcurrent3dPill reapplies it after swapping sheets.
		/// </summary>
		private int currentPillRotation = 1;
		private float pillRotateTicks = 0.0f;
        /// <summary>
        /// Gravity timer in milliseconds, read by CheckDrop and reset by Up, Down and Drop.
        /// </summary>
        public float ticks = 0.0f;
        /// <summary>
        /// Set by Drop on game over. Update then skips play and waits for Cross.
        /// </summary>
        private bool isGameover = false;
        private float screenWidth;
        private float screenHeight;
        private Grid grid;
        private Texture2D pauseBack;
        private SpriteUV spritePauseBack;
        private Texture2D ImgNextPill;
        private TextureInfo tiNextPill;
        private SpriteTile spriteNextPill;
        private SpriteTile spriterotateBlueBluepill;
        private SpriteTile spriterotateBlueRedpill;
        private SpriteTile spriterotateBlueYellowpill;
        private SpriteTile spriterotateRedRedpill;
        private SpriteTile spriterotateRedYellowpill;
        private SpriteTile spriterotateYellowYellowpill;
		private NextLevelHandler nextlevelhandler;
	   #endregion 
	   #region Variable_Eexit
	   /// <summary>
	   /// Set when the level is cleared or when the game-over path leaves for the TitleScreen. It
	   /// stops Update's per-frame gameplay block and CheckbgmIntroEnd, and keeps the game-over
	   /// exit from running twice.
	   /// </summary>
	   private bool eexit = false;
	   #endregion
    }
}
