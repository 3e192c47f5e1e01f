/*
 * Groups the header spans of one level number and finds which span covers a given index. Equality
 * compares the level number and the span lists through CollectionEqualityHelper.
 */
using System.Collections.Generic;
using System.Linq;
using Pelvazo.Collections;
using Pelvazo.Text;

namespace GarmeFen.Resources.CellSets
{
    public class HeaderLevelGroup
    {
        public HeaderLevelGroup(int levelNumber, IList<HeaderLevel> headerLevels)
        {
            LevelNumber = levelNumber;
            HeaderLevels = headerLevels;
        }

        public HeaderLevelGroup(int levelNumber) : this(levelNumber, new List<HeaderLevel>())
        {
        }

        public int LevelNumber { get; set; }
        public IList<HeaderLevel> HeaderLevels { get; }

        /// <summary>
        /// Ranges are inclusive at both ends, so StartIndex 2 and EndIndex 4 match index 4. Returns
        /// null when no level covers the index. SingleOrDefault throws InvalidOperationException if
        /// two levels both cover it.
        /// </summary>
        public HeaderLevel LevelContainingIndex(int index)
        {
            return HeaderLevels.SingleOrDefault(level => index >= level.StartIndex && index <= level.EndIndex);
        }

        public override bool Equals(object obj)
        {
            var asHeaderLevelGroup = obj as HeaderLevelGroup;
            return asHeaderLevelGroup != null
                && asHeaderLevelGroup.LevelNumber == LevelNumber
                && CollectionEqualityHelper.AreEqual(asHeaderLevelGroup.HeaderLevels, HeaderLevels);
        }

        public override int GetHashCode()
        {
            var hash = LevelNumber;
            // XOR makes the hash independent of level order, and two levels with equal hashes
            // cancel each other out.
            HeaderLevels.ForEach(l => hash ^= l.GetHashCode());
            return hash;
        }

        public override string ToString()
        {
            return $"Level {LevelNumber}:{HeaderLevels.Join(",", level => level.ToString())}";
        }
    }
}
