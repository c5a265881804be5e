/*
 * Tests Gamescene's, Grid's and Cursor's rules by calling their methods directly, with no frames
 * of input. Most tests start with Game.Start, Game.NewGame and Game.EmptyGrid, then use Game.Put
 * and Game.Aim to lay out only the cells and pill a rule needs. Score, the gravity tick and virus
 * counts are Gamescene statics, so these tests rely on running one at a time, as Game.cs sets.
 */
using System;
using System.Linq;
using Xunit;

namespace PatientZero.Tests
{
	/// <summary>The rules that the game's jobs rest on, through Gamescene's and Grid's own methods.</summary>
	public class RuleTests
	{
		[Fact]
		public void MovesAreBlockedByFilledCells()
		{
			Game.Start();
			// NewGame sets score to 0, so each score asserted later counts only what that test
			// sets off.
			Gamescene scene = Game.NewGame(0, 1);
			Grid grid = Game.EmptyGrid(scene);
			// Lying flat, rotation 0, the pill fills columns x and x+1, here 5 and 6.
			Cursor pill = Game.Aim(scene, Matrix.Color.RED, Matrix.Color.BLUE, 0, 5, 4);
			Game.Put(grid, 4, 4, Matrix.Color.YELLOW, Matrix.Type.VIRUS);
			Game.Put(grid, 7, 4, Matrix.Color.YELLOW, Matrix.Type.VIRUS);

			// The cell at (4, 4) is just left of the pill's left half, so the move is refused and
			// x stays 5.
			scene.CheckLeftColide();
			Assert.Equal(5, pill.x);
			// The right half would enter column 7.
			scene.CheckRightColide();
			Assert.Equal(5, pill.x);

			// Turned upright, the pill moves right, but not left where its upper half would meet
			// a filled cell.
			pill = Game.Aim(scene, Matrix.Color.RED, Matrix.Color.BLUE, 1, 5, 4);
			// Only the colour is cleared, leaving row 4 open so that only (4, 3) can block the
			// upright pill.
			grid.matrix[4, 4].color = 0;
			Game.Put(grid, 4, 3, Matrix.Color.YELLOW, Matrix.Type.VIRUS);
			scene.CheckRightColide();
			Assert.Equal(6, pill.x);
			scene.CheckLeftColide();
			// Upright, the pill also fills the row above y. This second move would bring that
			// upper half onto (4, 3), so x stays 5.
			scene.CheckLeftColide();
			Assert.Equal(5, pill.x);

			// Lying down in the last column, the pill is kept inside the grid.
			pill = Game.Aim(scene, Matrix.Color.RED, Matrix.Color.BLUE, 0, Grid.gridxnum - 1, 4);
			// With x at gridxnum - 1, a flat pill's right half would fall outside the grid. Update
			// pulls x back one column.
			pill.Update();
			Assert.Equal(Grid.gridxnum - 2, pill.x);
		}

		[Fact]
		public void TurnsAreUndoneOnCollisionsAndKickedOffTheRightWall()
		{
			Game.Start();
			Gamescene scene = Game.NewGame(0, 1);
			Grid grid = Game.EmptyGrid(scene);
			Cursor pill = Game.Aim(scene, Matrix.Color.RED, Matrix.Color.BLUE, 0, 3, 4);
			Game.Put(grid, 3, 3, Matrix.Color.YELLOW, Matrix.Type.VIRUS);

			// The filled cell at (3, 3) blocks the turn. The rotation stays 0 and the pill's own
			// shape keeps its lying layout.
			scene.RotateRight();
			Assert.Equal(0, pill.currentRotation);
			Assert.Equal(new[] { 0, (int)Matrix.Color.RED, (int)Matrix.Color.BLUE }, new[] { pill.matrix[0, 0], pill.matrix[1, 0], pill.matrix[1, 1] });

			// On the first row only columns 5 and 6 may turn upright.
			pill = Game.Aim(scene, Matrix.Color.RED, Matrix.Color.BLUE, 0, 2, 1);
			// At x = 2 the turn is refused. At x = 5 it goes from 0 to 3, so left turns count down
			// and wrap.
			scene.RotateLeft();
			Assert.Equal(0, pill.currentRotation);
			pill.x = 5;
			scene.RotateLeft();
			Assert.Equal(3, pill.currentRotation);

			// Lying down in the last column, the pill steps one column left.
			pill = Game.Aim(scene, Matrix.Color.RED, Matrix.Color.BLUE, 1, Grid.gridxnum - 1, 6);
			// A right turn counts up from 1 to 2. Lying down at the last column, the pill is moved
			// to gridxnum - 2.
			scene.RotateRight();
			Assert.Equal(2, pill.currentRotation);
			Assert.Equal(Grid.gridxnum - 2, pill.x);
		}

		[Fact]
		public void AnUprightPillLandsOnAFilledCellAsALinkedPair()
		{
			Game.Start();
			Gamescene scene = Game.NewGame(0, 1);
			Grid grid = Game.EmptyGrid(scene);
			Game.Put(grid, 2, 6, Matrix.Color.YELLOW, Matrix.Type.VIRUS);
			Cursor pill = Game.Aim(scene, Matrix.Color.RED, Matrix.Color.BLUE, 1, 2, 6);

			// The pill settles one row above the virus, its second colour below. Each half's
			// attached value names the side its partner is on. A new pill then waits at (5, 0).
			scene.CheckDrop();

			Assert.Equal(new[] { (int)Matrix.Color.BLUE, (int)Matrix.Attached.TOP }, new[] { grid.matrix[2, 5].color, grid.matrix[2, 5].attached });
			Assert.Equal(new[] { (int)Matrix.Color.RED, (int)Matrix.Attached.BOTTOM }, new[] { grid.matrix[2, 4].color, grid.matrix[2, 4].attached });
			Assert.Equal(0, pill.y);
			Assert.Equal(5, pill.x);
		}

		[Fact]
		public void PairsAndLooseBitsFallButVirusesStay()
		{
			Game.Start();
			Gamescene scene = Game.NewGame(0, 1);
			Grid grid = Game.EmptyGrid(scene);
			Game.Put(grid, 3, 5, Matrix.Color.RED, Matrix.Type.PILL, Matrix.Attached.RIGHT);
			Game.Put(grid, 4, 5, Matrix.Color.BLUE, Matrix.Type.PILL, Matrix.Attached.LEFT);
			Game.Put(grid, 0, 4, Matrix.Color.RED, Matrix.Type.PILL, Matrix.Attached.BOTTOM);
			Game.Put(grid, 0, 5, Matrix.Color.BLUE, Matrix.Type.PILL, Matrix.Attached.TOP);
			Game.Put(grid, 8, 5, Matrix.Color.YELLOW, Matrix.Type.BIT);
			Game.Put(grid, 10, 5, Matrix.Color.YELLOW, Matrix.Type.VIRUS);

			// One gravity pass on a tick, or a frame between ticks, as Gamescene.Update runs it.
			void Pass(bool tick)
			{
				// Backdating gravityTicksPassed by 1000 makes the pass a tick. Setting it to now
				// makes the pass a frame between ticks.
				Gamescene.gravityTicksPassed = Environment.TickCount - (tick ? 1000 : 0);
				grid.CheckForFallingPieces();
				grid.DeleteMarked();
			}
			// One tick moves both pairs and the bit down one row, each keeping its attached value,
			// while the virus stays at (10, 5).
			Pass(true);

			int[] Cell(int x, int y) => new[] { grid.matrix[x, y].color, grid.matrix[x, y].attached };
			Assert.Equal(new[] { (int)Matrix.Color.RED, (int)Matrix.Attached.RIGHT }, Cell(3, 6));
			Assert.Equal(new[] { (int)Matrix.Color.BLUE, (int)Matrix.Attached.LEFT }, Cell(4, 6));
			Assert.Equal(new[] { (int)Matrix.Color.RED, (int)Matrix.Attached.BOTTOM }, Cell(0, 5));
			Assert.Equal(new[] { (int)Matrix.Color.BLUE, (int)Matrix.Attached.TOP }, Cell(0, 6));
			Assert.Equal((int)Matrix.Color.YELLOW, grid.matrix[8, 6].color);
			Assert.Equal((int)Matrix.Color.YELLOW, grid.matrix[10, 5].color);
			foreach (int x in new[] { 3, 4, 8 })
			{
				Assert.Equal(0, grid.matrix[x, 5].color);
			}
			Assert.Equal(0, grid.matrix[0, 4].color);
			Assert.Equal(0, grid.matrix[10, 6].color);

			// A bit falling past three of its colour is not matched in mid-fall, and viruses with
			// space below them do not hold matching back once nothing falls.
			grid = Game.EmptyGrid(scene);
			for (int x = 1; x <= 3; x++)
			{
				Game.Put(grid, x, 8, Matrix.Color.RED, Matrix.Type.VIRUS);
			}
			Game.Put(grid, 0, 7, Matrix.Color.RED, Matrix.Type.BIT);
			// The tick brings the bit to (0, 8), beside the three red viruses. The frame that
			// follows scores nothing while it still has room to fall.
			Pass(true);
			Pass(false);
			Assert.Equal(0f, Gamescene.score);
			Pass(true);
			Pass(true);
			Assert.Equal(0f, Gamescene.score);
			Assert.Equal((int)Matrix.Color.RED, grid.matrix[0, 9].color);
			// The fourth red virus completes (1..4, 8). A frame without a tick scores 400, 100 for
			// each virus, the same rate as the next test.
			Game.Put(grid, 4, 8, Matrix.Color.RED, Matrix.Type.VIRUS);
			Pass(false);
			Assert.Equal(400f, Gamescene.score);
		}

		[Fact]
		public void ColumnAndRowRunsScoreEachVirusOnceWithItsExplosionOnIt()
		{
			Game.Start();
			Gamescene scene = Game.NewGame(0, 1);
			Grid grid = Game.EmptyGrid(scene);
			// A column of four from row 6 and a row of four from column 2 share the virus at (2, 9).
			for (int i = 0; i < 4; i++)
			{
				Game.Put(grid, 2, 6 + i, Matrix.Color.BLUE, Matrix.Type.PILL);
				Game.Put(grid, 2 + i, 9, Matrix.Color.BLUE, Matrix.Type.PILL);
				Game.Put(grid, 8, 6 + i, Matrix.Color.RED, Matrix.Type.BIT);
			}
			grid.matrix[2, 6].type = grid.matrix[2, 9].type = grid.matrix[5, 9].type = (int)Matrix.Type.VIRUS;
			grid.virusesLeft = 3;

			// Row 9 and column 2 are blue runs of four, and column 8 is a red run of bits.
			grid.CheckMarkForDelte();

			// Three viruses give 300. The virus at (2, 9) is in both runs but counts once.
			Assert.Equal(300f, Gamescene.score);
			Assert.Equal(0, grid.virusesLeft);
			// Explosion 0 is on row 6, four cell heights up, and the others are on row 9, one cell
			// height up, so y grows as the row number falls. The third is at column 5.
			Assert.Equal(new[] { Grid.y - 28 + 4 * Grid.pillSize, Grid.y - 28 + Grid.pillSize, Grid.y - 28 + Grid.pillSize },
				new[] { grid.digisplosion[0].y, grid.digisplosion[1].y, grid.digisplosion[2].y });
			Assert.Equal(Grid.x + 24 + 5 * Grid.pillSize, grid.digisplosion[2].x);
			Assert.False(grid.digisplosion[3].spritetile.Visible);
			// Every coloured cell is marked, including the bits in column 8, and no empty cell is.
			Assert.All(grid.matrix.Cast<Matrix>(), cell => Assert.Equal(cell.color > 0, cell.markForDelete));
		}

		[Fact]
		public void VirusesOfEachColourAreSeededInRowsFromTheGridLevelDown()
		{
			Game.Start();
			Gamescene.virusBlueNumber = 20;
			Gamescene.virusRedNumber = 19;
			Gamescene.virusYellowNumber = 18;
			Gamescene.GridLevel = 4;

			Grid grid = new Grid();

			int[] counts = new int[4];
			for (int x = 0; x < Grid.gridxnum; x++)
			{
				for (int y = 0; y < Grid.gridynum; y++)
				{
					if (grid.matrix[x, y].color > 0)
					{
						// No virus is seeded above row GridLevel, here 4.
						Assert.InRange(y, 4, Grid.gridynum - 1);
						Assert.Equal((int)Matrix.Type.VIRUS, grid.matrix[x, y].type);
						counts[grid.matrix[x, y].color]++;
					}
				}
			}
			// The counts are indexed by colour value, so index 1 holds 18, 2 holds 19 and 3 holds
			// 20, matching yellow, red and blue.
			Assert.Equal(new[] { 0, 18, 19, 20 }, counts);
		}
	}
}
