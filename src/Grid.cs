/*
 * Holds the playfield as a 12 by 10 array of cell objects and runs its rules: seeding viruses,
 * gravity, four-in-a-row clearing and sprite placement. The constructor reads virus counts and the
 * start row from static Gamescene fields, builds every cell with its own sprite, clears the grid
 * and places viruses. CheckForFallingPieces drops loose pieces one row per gravity tick. While the
 * last pass moved nothing, it calls CheckMarkForDelte to flag runs and DeleteMarked to empty
 * flagged cells and free their pill partners. Drawgrid chooses each colored cell's tile from its
 * color, type and attachment and positions it, while setDigisplode cycles through a pool of ten
 * explosion effects.
 */
using Sce.PlayStation.Core;
using Sce.PlayStation.HighLevel.GameEngine2D;

using Sce.PlayStation.Core.Graphics;
using Sce.PlayStation.HighLevel.GameEngine2D.Base;
using System;
using Sce.PlayStation.Core.Audio;
using Sce.PlayStation.Core.Imaging;
using System.IO;

namespace PatientZero
{
	public class Grid
	{

        /// <summary>
        /// Indexed [column, row]. Row 0 is the top row, and a higher row index is lower on screen,
        /// which is why pieces fall from row j to j + 1.
        /// </summary>
        public Matrix[,] matrix;
        /// <summary>
        /// Screen position of the grid: Drawgrid puts grid row gridynum - 1 at y and each row above
        /// it pillSize further along y, with columns pillSize apart from x.
        /// </summary>
        public static int x                        = 199;
        public static int y                        = 23;
        public static int gridxnum                 = 12;
        public static int gridynum                 = 10;
        /// <summary>
        /// Default first row of viruses, as in Level.
        /// </summary>
        public static int maxGridLevel             = 6;
        /// <summary>
        /// pillScale matches pillSize, so the sprite scale and the cell spacing agree.
        /// </summary>
        public static int pillSize                 = 48;
        public static float pillScale              = 48f;
        /// <summary>
        /// Flips between 0 and 1 every virusAnimateDelay milliseconds of Environment.TickCount and
        /// serves as the tile column of every virus, giving a two-frame animation.
        /// </summary>
        int virusAnimationState                    = 0;
        float virusAnimateTicks;
        float virusAnimateDelay                    = 300f;
        public Texture2D textureVirus;
        public SpriteUV sprite;
        public int virusNum;
        public int virusesLeft;
        public int gridLevel;
        int virusBlueNumber;
        int virusRedNumber;
        int virusYellowNumber;
        /// <summary>
        /// Pool of ten explosion effects that setDigisplode reuses in turn; currentDigisplosion is
        /// the next slot to fill.
        /// </summary>
        public DigiSplosion[] digisplosion;
        int currentDigisplosion = 0;
        // Whether the last gravity pass moved nothing; kept between passes, so frames between
        // ticks match only on a settled board.
        bool canDrop = true;

        Sound soundBreak;
        public SoundPlayer soundPlayerBreak;
        Sound soundGravity;
        public SoundPlayer soundPlayerGravity;

		/// <summary>
		/// The order of calls matters. Cells must exist before ZeroOutGrid and GenerateViruses
		/// touch them. ZeroOutGrid must run before GenerateViruses because each new Matrix starts
		/// as BLUE: without it no cell would look empty, and the virus placement loops would never
		/// end.
		/// </summary>
		public Grid ()
		{

            //DigiSplosion
            digisplosion = new DigiSplosion[10];
            for (int i = 0; i < 10; i++)
            {
                digisplosion[i] = new DigiSplosion();
            }


            //Number of viruses and speed virus moves
            virusNum = Gamescene.virusNumber;
            gridLevel = Gamescene.GridLevel;
            virusesLeft = virusNum;

            virusBlueNumber = Gamescene.virusBlueNumber;
            virusRedNumber = Gamescene.virusRedNumber;
            virusYellowNumber = Gamescene.virusYellowNumber;
            // Start time for the virus animation timer checked in Drawgrid.
            virusAnimateTicks = Environment.TickCount;

            //load sound
            soundBreak = new Sound("/Application/Sound/FX/break.wav");
            soundPlayerBreak = soundBreak.CreatePlayer();

            soundGravity = new Sound("/Application/Sound/FX/gravity.wav");
            soundPlayerGravity = soundGravity.CreatePlayer();

            //create the matrix
            matrix = new Matrix[gridxnum, gridynum];
            
            //load gfx
            textureVirus = new Texture2D("Application/Image/viruses.png", false);

            //create new objects
            CreateMatrixObjects();

            //All blocks of grid to 0
            ZeroOutGrid();

            //generate virus
            GenerateViruses();

            //Draw the grid                  
            Drawgrid();


		}

        ~Grid()
        {
            textureVirus.Dispose();
            soundBreak.Dispose();
            soundPlayerBreak.Dispose();
            soundGravity.Dispose();
            soundPlayerGravity.Dispose();

        }

        /// <summary>
        /// Runs one gravity step when the shared Gamescene timer allows, then clears matches if the
        /// board is settled. Called repeatedly, it moves each piece at most one row per tick.
        /// </summary>
        public void CheckForFallingPieces()
        {
            // The test is strictly greater than the delay, and the timer restarts at the moment of
            // the step, so steps are more than gravityDropDelay ms apart.
            if (Environment.TickCount - Gamescene.gravityTicksPassed > Gamescene.gravityDropDelay)
            {
                Gamescene.gravityTicksPassed = Environment.TickCount;
                canDrop = true;

                for (int i = 0; i < gridxnum; i++)
                {
                    // Starts at the second-to-last row because the bottom row has nothing below
                    // it. It works upward so a piece just moved into row j + 1 is not visited
                    // again and drops only one row per pass.
                    for (int j = gridynum - 2; j > -1; j--)
                    {
                        if (matrix[i, j].color > 0)
                        {

                            // Only cells with an empty cell directly below are candidates; what
                            // moves depends on how the cell is attached.
                            if (matrix[i, j + 1].color == 0)
                            {
                                // Only a BIT moves among unattached pieces. A virus with empty
                                // space below stays put and does not postpone matching.
                                if (matrix[i, j].attached == (int)Matrix.Attached.NONE)
                                {
                                    //bits can move
                                    if (matrix[i, j].type == (int)Matrix.Type.BIT)
                                    {
                                        //do not let moving
                                        canDrop = false;

                                        // The piece is copied down, but the vacated cell keeps its
                                        // color and is only flagged. It is emptied when
                                        // DeleteMarked runs after a pass with no moves. Clearing
                                        // the flag on the target undoes an earlier flag when a
                                        // vacated cell is refilled.
                                        matrix[i, j + 1].color = matrix[i, j].color;
                                        matrix[i, j + 1].type = (int)Matrix.Type.BIT;
                                        matrix[i, j + 1].markForDelete = false;

                                        //Hide the current spot
                                        matrix[i, j].markForDelete = true;
                                    }

                                }

                                //Pill on left can move down
                                if (matrix[i, j].attached == (int)Matrix.Attached.LEFT)
                                {
                                    // LEFT means the partner half sits in the column to the left,
                                    // so this cell is the right half and moves both halves. The
                                    // cell below the partner must be empty too. LEFT cells are
                                    // expected only from column 1 on, since column i - 1 is read.
                                    // The partner, attached RIGHT, is never moved on its own
                                    // visit.
                                    if (matrix[i - 1, j + 1].color == 0)
                                    {

                                        //do not let moving
                                        canDrop = false;

                                        //move left block
                                        matrix[i, j + 1].color = matrix[i, j].color;
                                        matrix[i, j + 1].type = (int)Matrix.Type.PILL;
                                        matrix[i, j + 1].attached = (int)Matrix.Attached.LEFT;
                                        matrix[i, j + 1].markForDelete = false;

                                        //hide left block
                                        matrix[i, j].markForDelete = true;

                                        //Move right block
                                        matrix[i - 1, j + 1].color = matrix[i - 1, j].color;
                                        matrix[i - 1, j + 1].type = (int)Matrix.Type.PILL;
                                        matrix[i - 1, j + 1].attached = (int)Matrix.Attached.RIGHT;
                                        matrix[i - 1, j + 1].markForDelete = false;

                                        //Hide right block
                                        matrix[i - 1, j].markForDelete = true;



                                    }
                                }

                                //Vertical pill can move down
                                if (matrix[i, j].attached == (int)Matrix.Attached.TOP)
                                {

                                    //do not let moving
                                    canDrop = false;

                                    //move lower block
                                    matrix[i, j + 1].color = matrix[i, j].color;
                                    // TOP means the partner is in the row above, so this is the
                                    // lower half. It moves into j + 1, and the upper half moves
                                    // into j, now marked BOTTOM because its partner is below it.
                                    // TOP cells are expected only from row 1 down, since row j - 1
                                    // is read.
                                    matrix[i, j + 1].type = (int)Matrix.Type.PILL;
                                    matrix[i, j + 1].attached = (int)Matrix.Attached.TOP;
                                    matrix[i, j + 1].markForDelete = false;

                                    //Move upper block
                                    matrix[i, j].color = matrix[i, j - 1].color;
                                    matrix[i, j].type = (int)Matrix.Type.PILL;
                                    matrix[i, j].attached = (int)Matrix.Attached.BOTTOM;
                                    matrix[i, j].markForDelete = false;

                                    //Hide upper block
                                    matrix[i, j - 1].markForDelete = true;
                                    // Unlinking the vacated cell stops DeleteMarked from treating
                                    // it as a BOTTOM half and turning the moved upper half in row
                                    // j into a loose BIT.
                                    matrix[i, j - 1].attached = (int)Matrix.Attached.NONE;

                                }


                            }
                        }
                    }
                }
            }

            // Flagging runs before deleting, so cells flagged by gravity and newly matched cells
            // are emptied in the same DeleteMarked sweep.
            if (canDrop == true)
            {
                CheckMarkForDelte();
                DeleteMarked();
            }
        }

        /// <summary>
        /// Places the next explosion over column _x and screen row _y, which is gridynum - row for a
        /// grid row. With _x = 2 and _y = 3 it lands at (199 + 24 + 96, 23 - 28 + 144) = (319, 139).
        /// </summary>
        public void setDigisplode(int _x, int _y)
        {
            digisplosion[currentDigisplosion].x = x + 24 +(_x * pillSize);
            digisplosion[currentDigisplosion].y = y - 28 +(_y * pillSize);
            digisplosion[currentDigisplosion].spritetile.Position = new Vector2(digisplosion[currentDigisplosion].x, digisplosion[currentDigisplosion].y);
            digisplosion[currentDigisplosion].spritetile.Visible = true;
            digisplosion[currentDigisplosion].ticksStart = Environment.TickCount;
            // Round-robin over the ten slots: the eleventh explosion reuses slot 0 and overwrites
            // its position and start time.
            currentDigisplosion++;

            if (currentDigisplosion > 9)
            {
                currentDigisplosion = 0;
            }

        }


        /// <summary>
        /// Flags every cell in a vertical or horizontal run of four or more equal colors. Viruses
        /// and pill pieces match alike, since only color is compared. Flagged cells stay on the
        /// board until DeleteMarked empties them.
        /// </summary>
        public void CheckMarkForDelte()
        {
            //go checking by column
            for (int x = 0; x < gridxnum; x++)
            {
                // y stops at gridynum - 4 so y + 3 stays in range; with 10 rows, windows start at
                // rows 0 to 6. A run of five is caught by two overlapping windows, and both mark
                // the same cells.
                for (int y = 0; y < gridynum - 3; y++)
                {
                    // This nonzero test on the first cell, together with the equality chain, keeps
                    // empty cells from matching each other.
                    if (matrix[x, y].color > 0)
                    {
                        if (matrix[x, y].color == matrix[x, y + 1].color)
                        {
                            if (matrix[x, y + 1].color == matrix[x, y + 2].color)
                            {
                                if (matrix[x, y + 2].color == matrix[x, y + 3].color)
                                {
                                    MarkRun(x, y, 0, 1);
                                }
                            }
                        }
                    }
                }
            }

            //go checking by row
            for (int y = 0; y < gridynum; y++)
            {
                // Same test along rows; with 12 columns, windows start at columns 0 to 8.
                for (int x = 0; x < gridxnum - 3; x++)
                {
                    if (matrix[x, y].color > 0)
                    {
                        if (matrix[x, y].color == matrix[x + 1, y].color)
                        {
                            if (matrix[x + 1, y].color == matrix[x + 2, y].color)
                            {
                                if (matrix[x + 2, y].color == matrix[x + 3, y].color)
                                {
                                    MarkRun(x, y, 1, 0);
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Marks the run of four cells from (x, y) stepping by (dx, dy), for both passes. Each
        /// virus not yet marked scores 100 and gets its explosion on its own row, drawn at screen
        /// row gridynum - row. A run that clears a virus plays the break sound, and a beaten high
        /// score is raised and saved.
        /// </summary>
        void MarkRun(int x, int y, int dx, int dy)
        {
            // Set when the run holds at least one virus not yet flagged, to decide whether the
            // break sound plays.
            bool markfordelete = false;
            for (int i = 0; i < 4; i++)
            {
                // Matrix is a class, so writes through cell change the grid itself.
                Matrix cell = matrix[x + i * dx, y + i * dy];
                // The markForDelete check keeps a virus shared by two overlapping runs, or by a
                // row and a column run, from being counted and scored twice.
                if ((cell.type == (int)Matrix.Type.VIRUS) && (cell.markForDelete == false))
                {
                    virusesLeft--;
                    Gamescene.score = Gamescene.score + 100;
                    markfordelete = true;
                    setDigisplode(x + i * dx, gridynum - (y + i * dy));
                }
                //Mark sprites for delete
                cell.markForDelete = true;
            }

            // A run made only of pill pieces is silent.
            if (markfordelete == true)
            {
                soundPlayerBreak.Play();
            }

            //save high score
            if (Gamescene.score > Gamescene.highScore)
            {
                Gamescene.highScore = Gamescene.score;
                // The save file holds only the high score as decimal text. It is rewritten each
                // time a run pushes the score past the stored high score.
                string savedata = Gamescene.highScore.ToString();
                using (StreamWriter writer = new StreamWriter(Gamescene.SAVE_FILE))
                {
                    writer.Write(savedata);

                }
            }
        }

        /// <summary>
        /// Empties every flagged cell and frees its pill partner, so the partner falls alone as a
        /// loose BIT on later gravity passes. Plays the gravity sound once if anything was removed.
        /// </summary>
        public void DeleteMarked()
        {

            bool deletepill = false;
            
            // Delete marked pieces
            for (int x = 0; x < gridxnum; x++)
            {
                for (int y = 0; y < gridynum; y++)
                {
                    //Falling Pieces
                    if (matrix[x, y].markForDelete == true)
                    {
                        deletepill = true;

                        //Allow pill pieces to fall
                        if (matrix[x, y].attached > 0)
                        {
                            // The attached value names the side the partner is on: RIGHT frees x +
                            // 1, LEFT frees x - 1, TOP frees the row above and BOTTOM the row
                            // below.
                            if (matrix[x, y].attached == (int)Matrix.Attached.RIGHT)
                            {
                              matrix[x + 1, y].attached = (int)Matrix.Attached.NONE;
                              matrix[x + 1, y].type = (int)Matrix.Type.BIT;
                            }
                            if (matrix[x, y].attached == (int)Matrix.Attached.LEFT)
                            {
                                matrix[x - 1, y].attached = (int)Matrix.Attached.NONE;
                                matrix[x - 1, y].type = (int)Matrix.Type.BIT;
                            }
                            if (matrix[x, y].attached == (int)Matrix.Attached.TOP)
                            {
                                matrix[x, y - 1].attached = (int)Matrix.Attached.NONE;
                                matrix[x, y - 1].type = (int)Matrix.Type.BIT;
                            }
                            if (matrix[x, y].attached == (int)Matrix.Attached.BOTTOM)
                            {
                                matrix[x, y + 1].attached = (int)Matrix.Attached.NONE;
                                matrix[x, y + 1].type = (int)Matrix.Type.BIT;
                            }
                            matrix[x, y].attached = (int)Matrix.Attached.NONE;
                        }




                        matrix[x, y].color = 0;
                        matrix[x, y].type = (int)Matrix.Type.NONE;
                        // Drawgrid repositions only colored cells, so an emptied cell's sprite
                        // must be moved off screen here or it would keep showing its last tile.
                        matrix[x, y].sprite.Position = new Vector2(-200f, -200f);
                        matrix[x, y].markForDelete = false;
                    }
                }
            }



            if (deletepill == true)
            {
                soundPlayerGravity.Play();
            }

        }

        /// <summary>
        /// Places each color's count of viruses on random empty cells in rows gridLevel through
        /// gridynum - 1, since Next's upper bound is exclusive. An occupied pick is retried by
        /// undoing the decrement, so the loops end only if the total count fits the free cells:
        /// with gridLevel 6 that is 4 rows of 12, or 48 cells.
        /// </summary>
        public void GenerateViruses()
        {
            int x, y, color;
            System.Random rnd = new System.Random();
            x = rnd.Next(gridxnum);
            y = rnd.Next(gridLevel, gridynum);


            
            int virusBlueNumberCounter = virusBlueNumber;
            while (virusBlueNumberCounter > 0)
            {
                x = rnd.Next(gridxnum);
                y = rnd.Next(gridLevel, gridynum);
                color = (int)Matrix.Color.BLUE;
                if (matrix[x, y].color == (int)Matrix.Color.NONE)
                {
                    matrix[x, y].color = color;
                    matrix[x, y].type = (int)Matrix.Type.VIRUS;
                }
                else
                {
                    virusBlueNumberCounter++;
                }
                virusBlueNumberCounter--;
                
            }


            int virusRedNumberCounter = virusRedNumber;
            while (virusRedNumberCounter > 0)
            {
                x = rnd.Next(gridxnum);
                y = rnd.Next(gridLevel, gridynum);
                color = (int)Matrix.Color.RED;
                if (matrix[x, y].color == (int)Matrix.Color.NONE)
                {
                    matrix[x, y].color = color;
                    matrix[x, y].type = (int)Matrix.Type.VIRUS;
                }
                else
                {
                    virusRedNumberCounter++;
                }
                virusRedNumberCounter--;
                
            }


            int virusYellowNumberCounter = virusYellowNumber;
            while (virusYellowNumberCounter > 0)
            {
                x = rnd.Next(gridxnum);
                y = rnd.Next(gridLevel, gridynum);
                color = (int)Matrix.Color.YELLOW;
                if (matrix[x, y].color == (int)Matrix.Color.NONE)
                {
                    matrix[x, y].color = color;
                    matrix[x, y].type = (int)Matrix.Type.VIRUS;
                }
                else
                {
                    virusYellowNumberCounter++;                    
                }
                virusYellowNumberCounter--;
                
            }

        }

        //Creates the matrix objects to draw
        void CreateMatrixObjects()
        {
            // create sprites and assign to matrix sprites
            for (int y = 0; y < gridynum; y++)
                for (int x = 0; x < gridxnum; x++)
                {
                    // Every cell gets its own TextureInfo over the shared 7 by 3 virus sheet and a
                    // sprite parked at (-200, -200) until Drawgrid places it.
                    matrix[x, y] = new Matrix();
                    matrix[x, y].ti = new TextureInfo(textureVirus, new Vector2i(7, 3));
                    matrix[x, y].sprite = new SpriteTile(matrix[x, y].ti, new Vector2i(0, 1));
                    matrix[x, y].sprite.Pivot = new Vector2(0.0f, 0.0f);
                    matrix[x, y].sprite.Scale = new Vector2(pillScale, pillScale);
                    matrix[x, y].sprite.Position = new Vector2(-200f, -200f);
                    matrix[x, y].sprite.TileIndex2D = new Vector2i(0, 2);
                }
        }

        //Zeroes out the color and type for the objects
        void ZeroOutGrid()
        {
            // Resets type and color only; attachment and the delete flag keep the Matrix defaults
            // NONE and false.
            for (int y = 0; y < gridynum; y++)
                for (int x = 0; x < gridxnum; x++)
                {
                    matrix[x,y].type = (int)Matrix.Type.NONE;
                    matrix[x, y].color = (int)Matrix.Color.NONE;
                }
        }

		//Updates the sprites on the screen for the grid :)
		public void Drawgrid ()
		{


            //state of animation for virus
            float animation_ticks = Environment.TickCount - virusAnimateTicks;
            if (animation_ticks > virusAnimateDelay)
            {
                virusAnimateTicks = Environment.TickCount;

                virusAnimationState++;
                if (virusAnimationState > 1)
                {
                    virusAnimationState = 0;
                }
            }
            

            // yd counts screen rows from the bottom. Grid row 9 goes to y = 23 and grid row 0 to
            // 23 + 9 * 48 = 455, the height at which Cursor draws its pill with ydrops 9.
            int yd = 0;
			for (int i = gridynum - 1; i > -1; i--) {
				for (int j = 0; j < gridxnum; j++) {

                    // Tile columns in the sheet: 0 and 1 are virus frames, 2 is a loose BIT, 3
                    // RIGHT, 4 TOP, 5 LEFT and 6 BOTTOM. The sheet row is 0 for yellow, 1 for red
                    // and 2 for blue. A PILL with no attachment keeps column 0.
                    int attachType = 0;
					if (matrix[j, i].color > 0) {

                        //YELLOW
                        if ((matrix[j, i].color == (int)Matrix.Color.YELLOW) && (matrix[j, i].type == (int)Matrix.Type.VIRUS))
                        {
                            matrix[j, i].sprite.TileIndex2D = new Vector2i(virusAnimationState, 0); 
                        }
                        if ((matrix[j, i].color == (int)Matrix.Color.YELLOW) && (matrix[j, i].type == (int)Matrix.Type.PILL))
                        {
                            if (matrix[j, i].attached == (int)Matrix.Attached.LEFT)
                            {
                                attachType = 5;
                            }
                            if (matrix[j, i].attached == (int)Matrix.Attached.RIGHT)
                            {
                                attachType = 3;
                            }
                            if (matrix[j, i].attached == (int)Matrix.Attached.BOTTOM)
                            {
                                attachType = 6;
                            }
                            if (matrix[j, i].attached == (int)Matrix.Attached.TOP)
                            {
                                attachType = 4;
                            }
                            matrix[j, i].sprite.TileIndex2D = new Vector2i(attachType, 0); 
                        }
                        if ((matrix[j, i].color == (int)Matrix.Color.YELLOW) && (matrix[j, i].type == (int)Matrix.Type.BIT))
                        {
                           matrix[j, i].sprite.TileIndex2D = new Vector2i(2, 0); 
                        }



						//BLUE
                        if ((matrix[j, i].color == (int)Matrix.Color.BLUE) && (matrix[j, i].type == (int)Matrix.Type.VIRUS))
						{
                            matrix[j, i].sprite.TileIndex2D = new Vector2i(virusAnimationState, 2); 
						}
                        if ((matrix[j, i].color == (int)Matrix.Color.BLUE) && (matrix[j, i].type == (int)Matrix.Type.PILL))
                        {
                            if (matrix[j, i].attached == (int)Matrix.Attached.LEFT)
                            {
                                attachType = 5;
                            }
                            if (matrix[j, i].attached == (int)Matrix.Attached.RIGHT)
                            {
                                attachType = 3;
                            }
                            if (matrix[j, i].attached == (int)Matrix.Attached.BOTTOM)
                            {
                                attachType = 6;
                            }
                            if (matrix[j, i].attached == (int)Matrix.Attached.TOP)
                            {
                                attachType = 4;
                            }
                            matrix[j, i].sprite.TileIndex2D = new Vector2i(attachType, 2); 
                        }
                        if ((matrix[j, i].color == (int)Matrix.Color.BLUE) && (matrix[j, i].type == (int)Matrix.Type.BIT))
                        {
                            matrix[j, i].sprite.TileIndex2D = new Vector2i(2, 2); 
                        }



                        //RED
                        if ((matrix[j, i].color == (int)Matrix.Color.RED) && (matrix[j, i].type == (int)Matrix.Type.VIRUS))
                        {
                            matrix[j, i].sprite.TileIndex2D = new Vector2i(virusAnimationState, 1);
                        }
                        if ((matrix[j, i].color == (int)Matrix.Color.RED) && (matrix[j, i].type == (int)Matrix.Type.PILL))
                        {
                            if (matrix[j, i].attached == (int)Matrix.Attached.LEFT)
                            {
                                attachType = 5;
                            }
                            if (matrix[j, i].attached == (int)Matrix.Attached.RIGHT)
                            {
                                attachType = 3;
                            }
                            if (matrix[j, i].attached == (int)Matrix.Attached.BOTTOM)
                            {
                                attachType = 6;
                            }
                            if (matrix[j, i].attached == (int)Matrix.Attached.TOP)
                            {
                                attachType = 4;
                            }
                            matrix[j, i].sprite.TileIndex2D = new Vector2i(attachType, 1); 
                        }
                        if ((matrix[j, i].color == (int)Matrix.Color.RED) && (matrix[j, i].type == (int)Matrix.Type.BIT))
                        {
                            matrix[j, i].sprite.TileIndex2D = new Vector2i(2, 1);
                        }






						// Only colored cells are moved here; empty ones keep the off-screen
						// position set by CreateMatrixObjects or DeleteMarked.
						matrix[j, i].sprite.Position = new Vector2(x + (pillSize * j), y + (pillSize * yd));

					}

				}
				yd++;
			}
        }


        public void DrawgridDebug()
        {
        }

	}



    /// <summary>
    /// One grid cell: a color, a type and the side its pill partner lies on, stored as ints cast
    /// from the enums below, plus its own sprite.
    /// </summary>
    public class Matrix
    {

        public int color;
        public int type;
        public int attached;
        /// <summary>
        /// Set by matching and by gravity on a vacated cell; DeleteMarked empties every flagged
        /// cell and clears the flag.
        /// </summary>
        public bool markForDelete;
        public TextureInfo ti;
        public SpriteTile sprite;

        public enum Color
        {
            /// <summary>
            /// Values 1 to 3 are the same numbers Cursor draws for its pill halves.
            /// </summary>
            NONE = 0, YELLOW = 1, RED = 2, BLUE = 3
        }

        public enum Type
        {
            NONE = 0, VIRUS = 1, PILL = 2, BIT = 3
        }

        /// <summary>
        /// Names the neighbor holding the other half of the pill: LEFT is column x - 1, RIGHT is x
        /// + 1, TOP is row y - 1 and BOTTOM is row y + 1.
        /// </summary>
        public enum Attached
        {
            NONE = 0, LEFT = 1, RIGHT = 2, TOP = 3 , BOTTOM = 4
        }

        public Matrix()
        {
            // A new cell starts as BLUE, not NONE, so Grid resets it before use.
            color = (int)Color.BLUE;
            type = (int)Type.NONE;
            attached = (int)Attached.NONE;
            markForDelete = false;
        }

    }
}
