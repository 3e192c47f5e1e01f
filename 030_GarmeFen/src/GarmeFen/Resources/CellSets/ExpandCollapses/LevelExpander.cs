/*
 * Expands a hierarchy level on the axis carrying its hierarchy. It first clears member collapses
 * and hidden tuples at exactly that level. Next it drops expansions at or below the level. Last,
 * it records a single expansion of the level.
 */
using System.Linq;
using Pelvazo.Collections;
using Pelvazo.CubeModel;
using Pelvazo.Query.CubeModel;

namespace GarmeFen.Resources.CellSets.ExpandCollapses
{
    public class LevelExpander : LevelExpanderCollapser
    {
        public LevelExpander(CellSetResource resource, IPelvazoLevel level) : base(resource, level) {}
        
        public void Expand()
        {
            if (AxisIndex < 0)
            {
                return;
            }

            RemoveCollapsedMembersAndHiddenTuples();
            RemoveExpandedMembers();
            ExpandLevel();
        }

        private void RemoveCollapsedMembersAndHiddenTuples()
        {
            // Unlike the collapser, there is no fallback here. A member the cube definition cannot
            // resolve yields a null level number and stays collapsed.
            CollapsedMembers.RemoveAll(m => CubeDefinition.GetMember(m.UniqueName)?.LNum == Level.LevelNumber && m.Hierarchy == Level.HierarchyUniqueName);
            HiddenTuples.RemoveAll(t => t.Members.Any(m => m.LNum == Level.LevelNumber && m.Hierarchy == Level.HierarchyUniqueName));
        }

        private void RemoveExpandedMembers()
        {
            Expansions.RemoveAll(expansion => expansion.IsSameOrLowerThan(Level));
        }

        private void ExpandLevel()
        {
            // The add is skipped when an entry for this level already exists, so repeated calls
            // leave one entry.
            if (Expansions.None(expansion => expansion.UniqueNameCubeObject.Equals(Level)))
            {
                Expansions.Add(new ExpandedLevel(Level));
            }
        }
    }
}
