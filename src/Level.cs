/*
 * Plain holder for one level's settings: per-color virus counts, their total, and the first row
 * viruses may fill, defaulting to no viruses and row 6.
 */
using Sce.PlayStation.Core;
using Sce.PlayStation.HighLevel.GameEngine2D;

namespace PatientZero
{
	public class Level 
	{
        public int virusNumber;
        public int virusBlueNumber;
        public int virusRedNumber;
        public int virusYellowNumber;
        public int gridLevel;

		public Level ()
		{

            virusNumber = 0;
            virusBlueNumber = 0;
            virusRedNumber = 0;
            virusYellowNumber = 0;
            gridLevel = 6;
		}
	}
}
