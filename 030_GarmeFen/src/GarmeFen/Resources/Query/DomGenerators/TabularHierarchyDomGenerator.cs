/*
 * Tabular variant of the hierarchy generator that swaps a measures hierarchy for the cube's
 * default measure and passes every other hierarchy to the base generator.
 */
using System.Linq;
using Pelvazo.Mdx.MdxClass;
using Pelvazo.Olap.Query;
using Pelvazo.Query.QueryParts;

namespace GarmeFen.Resources.Query.DomGenerators;

internal class TabularHierarchyDomGenerator(DomGenerator domGenerator) : HierarchyDomGenerator(domGenerator)
{
    public override IMdxObject GetMdx(Hierarchy hierarchy)
    {
        // Workaround for Analysis Services Tabular bug. Can't do [Measures].Members.
        if ((hierarchy.Dimensionality.FirstOrDefault()) == "[Measures]")
            return new UniqueNameParser().Parse(DomGenerator.CubeDef.DefaultMeasureName);
        // Only the first dimensionality entry is checked, so other hierarchies always take the
        // base path.
        return base.GetMdx(hierarchy);
    }
}
