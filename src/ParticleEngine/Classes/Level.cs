/*
 * Holds the current scenario number, a current item index and fifteen maze arrays of 2500 ints
 * each; it has no methods.
 */
#region Using Statements

using Microsoft.Xna.Framework;

#endregion
namespace ParticleEngine
{
    public class Level
    {

        //Classes handling Maze generation

        public int currentScenario = 1;
        public int currentItem = 0;

        /// <summary>
        /// Starts as an empty array, so indexing it before it is reassigned throws
        /// IndexOutOfRangeException.
        /// </summary>
        public int[] levelBase = new int[] { };

        //Mazes for the game

        public int[] level1 = new int[2500];
        /// <summary>
        /// Every element of each maze array starts at 0.
        /// </summary>
        public int[] level2 = new int[2500];
        public int[] level3 = new int[2500];
        public int[] level4 = new int[2500];
        public int[] level5 = new int[2500];
        public int[] level6 = new int[2500];
        public int[] level7 = new int[2500];
        public int[] level8 = new int[2500];
        public int[] level9 = new int[2500];
        public int[] level10 = new int[2500];
        public int[] level11 = new int[2500];
        public int[] level12 = new int[2500];
        public int[] level13 = new int[2500];
        public int[] level14 = new int[2500];
        public int[] level15 = new int[2500];

    }
}
