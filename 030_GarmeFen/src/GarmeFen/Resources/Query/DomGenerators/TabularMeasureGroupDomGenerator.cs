/*
 * Tabular variant of the measure-group generator that lists the group's measures as an explicit
 * set, then wraps it in reference templates.
 */
using Pelvazo.Collections;
using Pelvazo.Mdx.MdxClass;
using Pelvazo.Olap.Query;
using Pelvazo.Query.QueryParts;

namespace GarmeFen.Resources.Query.DomGenerators;

internal class TabularMeasureGroupDomGenerator(DomGenerator domGenerator) : MeasureGroupDomGenerator(domGenerator)
{
    public override IMdxObject GetMdx(MeasureGroup measureGroup)
    {
        IMdxObject measureMdx = GetMeasureGroupMeasuresMdxForTabular(measureGroup);
        // The explicit set takes the place of the base generator's output before template
        // wrapping.
        return DomGenerator.GetSetWrappedInReferenceTemplates(measureMdx, measureGroup);
    }

    private IMdxObject GetMeasureGroupMeasuresMdxForTabular(MeasureGroup measureGroup)
    {
        var measuresSet = new MdxSet();
        // Each measure unique name is parsed into a Member with a new parser, and the set keeps
        // the cube's enumeration order.
        DomGenerator.CubeDef.GetMeasureGroupMeasures(measureGroup.MeasureGroupName)
                    .ForEach(m => measuresSet.MdxObject((new UniqueNameParser()).Parse(m.UniqueName)));
        return measuresSet;
    }
}
