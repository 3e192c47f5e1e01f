/*
 * Extension that maps header level numbers to the level in each group that holds a given index.
 */
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;

namespace GarmeFen.Resources.CellSets
{
    public static class HeaderLevelEnumerator
    {
        [NotNull]
        public static IDictionary<int, HeaderLevel> LevelsContainingIndex([NotNull] this IEnumerable<HeaderLevelGroup> groups,
                                                                           int index)
        {
            // Each group contributes an entry keyed by its LevelNumber only when it has a level
            // containing the index. Groups with equal LevelNumber values make ToDictionary throw.
            return
                groups.Select(g => new {g.LevelNumber, Level = g.LevelContainingIndex(index)})
                    .Where(l => l.Level != null)
                    .ToDictionary(t => t.LevelNumber, t => t.Level);
        }
    }
}
