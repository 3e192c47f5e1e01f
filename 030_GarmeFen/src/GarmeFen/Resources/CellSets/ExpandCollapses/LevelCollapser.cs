/*
 * Collapses a hierarchy level on the axis carrying its hierarchy. It drops expansions at or below
 * the level, and explicit member collapses at that level or deeper.
 */
using System.Linq;
using Pelvazo.Collections;
using Pelvazo.Query.CubeModel;

namespace GarmeFen.Resources.CellSets.ExpandCollapses
{
    public class LevelCollapser : LevelExpanderCollapser
    {
        public LevelCollapser(CellSetResource resource, IPelvazoLevel level) : base(resource, level) {}

        public bool LevelHasExpansions => Expansions.Any(e => e.IsAtLevel(Level));

        public void Collapse()
        {
            if (AxisIndex < 0)
            {
                return;
            }

            RemoveExpansions();
            // The level number comes from the cube definition's copy of the member. The stored
            // member is used when that lookup returns null.
            CollapsedMembers.RemoveAll(m => (CubeDefinition.GetMember(m.UniqueName) ?? m).LNum >= Level.LevelNumber && m.Hierarchy == Level.HierarchyUniqueName);
        }

        private void RemoveExpansions()
        {
            Expansions.RemoveAll(expansion => expansion.IsSameOrLowerThan(Level));
        }
    }
}
