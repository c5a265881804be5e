/*
 * Holds the falling pill under player control: two color values in a 2 by 2 layout, two sprites
 * that draw its halves, and the colors of the pill that comes next. GetNext loads the waiting
 * colors into rotation 0 at the start column and rolls new ones. Rotate copies one of four
 * precomputed layouts into the current layout, and Update clamps the column and places both
 * sprites from that layout. Positions come from Grid's static origin and cell size, so a cursor
 * column lines up with a grid column.
 */
using Sce.PlayStation.Core;
using Sce.PlayStation.HighLevel.GameEngine2D;
using Sce.PlayStation.HighLevel.GameEngine2D.Base;
using Sce.PlayStation.Core.Graphics;
using System;

namespace PatientZero
{
	public class Cursor
	{
        /// <summary>
        /// Layout of the current pill. When horizontal, [1,0] and [1,1] are the left and right
        /// halves. When vertical, [0,0] is the upper half and [1,0] the lower, with the other cells
        /// 0. Nonzero values are colors 1 to 3.
        /// </summary>
        public int[,] matrix;

        public int x;
        public int y;

        static int xStart           = 5;

        public Pill pill1;
        public Pill pill2;

        public Texture2D texturePill;

        public int gridx;
        public int gridy;
        /// <summary>
        /// Screen row of the pill: 9 gives y = 23 + 9 * 48 = 455, the height at which Grid draws
        /// its row 0.
        /// </summary>
        public int ydrops;

        public int[] nextPill;

        public int currentRotation;
        /// <summary>
        /// Row r holds the four layout values for rotation r, in the order [0,0], [0,1], [1,0],
        /// [1,1].
        /// </summary>
        int[,] tempRotation;


        System.Random random;

		
		public Cursor ()
		{
            currentRotation = 0;
            random = new System.Random();

            x = xStart;
            y = 0;
            ydrops = 9;

            //Spawn spot for pills
            gridx = Grid.x;
            gridy = Grid.y;



            tempRotation    = new int[4, 4];
            nextPill        = new int[2];
            nextPill[0] = 0;
            nextPill[1] = 0;



            matrix = new int[2, 2];
            matrix[0, 0] = 0;
            matrix[0, 1] = 0;
            // These values are placeholders; GetNext at the end of the constructor replaces both.
            matrix[1, 0] = random.Next(0, 2);
            matrix[1, 1] = random.Next(0, 2);

            texturePill = new Texture2D("Application/Image/pills.png", false);

            pill1 = new Pill();
            pill1.ti = new TextureInfo(texturePill, new Vector2i(4, 3));
            pill1.sprite = new SpriteTile(pill1.ti, new Vector2i(0, 0));
            pill1.sprite.Pivot = new Vector2(0.0f, 0.0f);
            pill1.sprite.Scale = new Vector2(Grid.pillScale, Grid.pillScale);
            pill1.sprite.Position = new Vector2(gridx + (x * Grid.pillSize), gridy + (Grid.pillSize * ydrops - 1));
            pill1.sprite.TileIndex2D = new Vector2i(0, 0);


            pill2 = new Pill();
            pill2.ti = new TextureInfo(texturePill, new Vector2i(4, 3));
            pill2.sprite = new SpriteTile(pill1.ti, new Vector2i(0, 0));
            pill2.sprite.Pivot = new Vector2(0.0f, 0.0f);
            pill2.sprite.Scale = new Vector2(Grid.pillScale, Grid.pillScale);
            pill2.sprite.Position = new Vector2(gridx + ((x + 1) * Grid.pillSize), gridy + (Grid.pillSize * ydrops - 1));
            pill2.sprite.TileIndex2D = new Vector2i(1, 0);


            // GenerateNextPill must come first so GetNext loads colors 1 to 3 rather than zeros,
            // which would give tile index -1.
            GenerateNextPill();
            GetNext();

		}

        ~Cursor()
        {
            texturePill.Dispose();
            pill1.ti.Dispose();
            pill2.ti.Dispose();
        }

        //Generate pills for the Next
        public void GenerateNextPill()
        {
            // Next's upper bound is exclusive, so each half is 1, 2 or 3.
            nextPill[0] = random.Next(1, 4);
            nextPill[1] = random.Next(1, 4);
        }

        //Get the next to display
        public void GetNext()
        {
            x = xStart;
            currentRotation = 0;

            //Pill layouts for the four rotations
            tempRotation[0, 0] = 0;
            tempRotation[0, 1] = 0;
            tempRotation[0, 2] = nextPill[0];
            tempRotation[0, 3] = nextPill[1];

            // Each rotation turns the previous one a quarter. With nextPill {2, 3}, rows 0 to 3
            // are [0,0,2,3], [2,0,3,0], [0,0,3,2] and [3,0,2,0].
            tempRotation[1, 0] = tempRotation[0, 2];
            tempRotation[1, 1] = 0;
            tempRotation[1, 2] = tempRotation[0, 3];
            tempRotation[1, 3] = 0;

            tempRotation[2, 0] = 0;
            tempRotation[2, 1] = 0;
            tempRotation[2, 2] = tempRotation[1, 2];
            tempRotation[2, 3] = tempRotation[1, 0];

            tempRotation[3, 0] = tempRotation[2, 2];
            tempRotation[3, 1] = 0;
            tempRotation[3, 2] = tempRotation[2, 3];
            tempRotation[3, 3] = 0;









            matrix[0, 0] = 0;
            matrix[0, 1] = 0;
            matrix[1, 0] = tempRotation[currentRotation, 2];
            matrix[1, 1] = tempRotation[currentRotation, 3];

            // Colors 1 to 3 become tile indices 0 to 2; Update later sets the exact half tiles.
            pill1.sprite.TileIndex1D = matrix[1, 0] - 1;
            pill2.sprite.TileIndex1D = matrix[1, 1] - 1;


            //Generate the next pills
            GenerateNextPill();
        }

        //Rotate the pill
        public void Rotate()
        {

            //out of bounds
            if (currentRotation > 3)
            {
                // Only one step past either end is folded back, 4 to 0 and -1 to 3, so
                // currentRotation is expected to change by one before each call.
                currentRotation = 0;
            }

            //out of bounds
            if (currentRotation < 0)
            {
                currentRotation = 3;
            }

            matrix[0, 0] = tempRotation[currentRotation, 0];
            matrix[0, 1] = tempRotation[currentRotation, 1];
            matrix[1, 0] = tempRotation[currentRotation, 2];
            matrix[1, 1] = tempRotation[currentRotation, 3];


        }
        

        /// <summary>
        /// Keeps the column in range and places both sprites from the layout. The tile row is color
        /// - 1, and the tile column picks the half: 0 left, 2 right, 1 lower, 3 upper.
        /// </summary>
        public void Update()
        {

            //Cursor Limit
            if (x < 0)
            {
                x = 0;
            }

            if (x > Grid.gridxnum - 2)
            {
                // Only a pill with a right half needs the column to its right.
                if (matrix[1, 1] > 0)
                {
                    x = Grid.gridxnum - 2;
                }
            }


            //Check for empty vertical pills first
            if (matrix[0, 0] > 0)
            {
                if (matrix[1, 0] > 0)
                {
                    // For a vertical pill, pill2 shows the upper half one row above ydrops and
                    // pill1 shows the lower half at ydrops, both in column x.
                    pill2.sprite.TileIndex2D = new Vector2i(3, matrix[0, 0] - 1);
                    pill2.sprite.Position = new Vector2(gridx + (x * Grid.pillSize), gridy + ((ydrops + 1) * Grid.pillSize));
                    pill1.sprite.TileIndex2D = new Vector2i(1, matrix[1, 0] - 1);
                    pill1.sprite.Position = new Vector2(gridx + (x * Grid.pillSize), gridy + (ydrops * Grid.pillSize));
                }
            }


            //UPDATE other pills
            if ((matrix[1, 0] > 0) && (matrix[1, 1] > 0))
            {
                // For a horizontal pill, pill1 sits at column x and pill2 at x + 1. Vertical
                // layouts have [1,1] = 0 and horizontal ones [0,0] = 0, so at most one of these
                // two blocks runs.
                pill1.sprite.TileIndex2D = new Vector2i(0, matrix[1, 0] - 1);
                pill1.sprite.Position = new Vector2(gridx + (x * Grid.pillSize), gridy + (ydrops * Grid.pillSize));
                pill2.sprite.TileIndex2D = new Vector2i(2, matrix[1, 1] - 1);
                pill2.sprite.Position = new Vector2(gridx + ((x + 1) * Grid.pillSize), gridy + (ydrops * Grid.pillSize));
            }


        }

	}
}
