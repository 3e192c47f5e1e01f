/*
 * Plain serializable pair of an index and a level number; the parameterless constructor leaves
 * both at zero.
 */
using System;

namespace GarmeFen.Resources.CellSets
{
    [Serializable]
    public class HeaderPosition
    {
        public HeaderPosition()
        {
        }

        public HeaderPosition(int index, int levelNumber)
        {
            Index = index;
            LevelNumber = levelNumber;
        }

        public int Index { get; set; }
        public int LevelNumber { get; set; }
    }
}
