/*
 * Removes recorded expansion and collapse state on one axis of a cell set, either for a single
 * member and the entries tied to it, or for everything at once.
 */
using Pelvazo.Collections;
using Pelvazo.CubeModel;
using Pelvazo.Query.CubeModel;

namespace GarmeFen.Resources.CellSets.ExpandCollapses;

/// <summary>
/// This class is used to clean expands/collapses from a cell set.
/// </summary>
public class ExpandCollapseCleaner(CellSetResource resource, AxisIndex axisIndex) : ExpanderCollapser(resource)
{
    private readonly AxisIndex axisIndex = axisIndex;

    public void RemoveFromExpandCollapses(string uniqueName)
    {
        RemoveExpansions(uniqueName);
        // Removes collapsed entries with the same unique name, plus those for which
        // CubeDefinition.IsAscendant(uniqueName, entry name) holds.
        CollapsedMembers.RemoveAll(m => m.UniqueName == uniqueName || CubeDefinition.IsAscendant(uniqueName, m.UniqueName));
    }

    public void RemoveExpandsCollapses()
    {
        RemoveExpansions();
        CollapsedMembers.Clear();
        // Clears the axis's own expand, collapse and collapsed hierarchy lists as well as the
        // shared expansions and collapsed members.
        Axis.ExpandsList.Clear();
        Axis.CollapsesList.Clear();
        Axis.CollapsedHierarchies.Clear();
    }

    private void RemoveExpansions(string uniqueName) => Expansions.RemoveAll(expansion => expansion.IsMemberOrDescendant(uniqueName, CubeDefinition));
    private void RemoveExpansions() => Expansions.Clear();

    /// <summary>
    /// Supplies the base class with the axis number taken from the constructor argument.
    /// </summary>
    protected override int AxisIndex => (int) axisIndex;
}
