/*
 * Adjusts a summary set whose hierarchies are also used by the filter. For each shared attribute
 * hierarchy it looks up its dimension's key attribute, and keeps only the keys not already in the
 * summary set. If any keys remain, it cross-joins the summary set with one declared last-level
 * member per key. Filter dimensionality and cube definitions are read from the shared cell set
 * generator. It refuses adjustment when the axis has calculated members.
 */
using System.Collections.Generic;
using System.Linq;
using Pelvazo.Collections;
using Pelvazo.Mdx.MdxClass;
using Pelvazo.Query.CubeModel;
using Pelvazo.Query.QueryParts;

namespace Pelvazo.Olap.Query
{
    public class ParentChildSummarySetGranularityAdjustor : ISummarySetGranularityAdjustor
    {
        private readonly CellSetDomGenerator _cellSetDomGenerator;
        private readonly ICalculatedMembersProvider _calculatedMembersProvider;

        public ParentChildSummarySetGranularityAdjustor(CellSetDomGenerator cellSetDomGenerator, ICalculatedMembersProvider calculatedMembersProvider)
        {
            _cellSetDomGenerator = cellSetDomGenerator;
            _calculatedMembersProvider = calculatedMembersProvider;
        }

        private ICubeDefinition CubeDef
        {
            get { return _cellSetDomGenerator.CubeDef; }
        }

        public IMdxObject AdjustGranularityIfRequired(IMdxObject summarySet, IEnumerable<string> summarySetDimensionality, Axis axis, Axis oppositeAxis)
        {
            var filterDimensionality = _cellSetDomGenerator.ExplodedFilterDimensionality;

            // Example: a set over [Dim].[City] that the filter also uses, where the key attribute
            // [Dim].[Key] is missing from the set, yields [Dim].[Key]. Unknown hierarchies,
            // non-attribute hierarchies and dimensions without a key attribute drop out.
            var granularityAdjustorAttributes = summarySetDimensionality
                .Intersect(filterDimensionality)
                .Select(h => CubeDef.GetHierarchy(h))
                .NotNull()
                .Where(h => h?.HierarchyOrigin == PelvazoHierarchyOrigin.AttributeHierarchy)
                .Select(h => h.DimensionUniqueName)
                .Select(d => CubeDef.GetDimensionKeyAttribute(d))
                .NotNull()
                .Where(kaun => !summarySetDimensionality.Contains(kaun))
                .ToList();
            
            // The check runs before any members are declared, so a refused adjustment adds nothing
            // to the generator.
            GranularityAdjustorHelper.ThrowIfGranularityAdjustmentRequiredAndCalculatedMembersExist(granularityAdjustorAttributes, axis, _calculatedMembersProvider);
            
            // The cross join happens only when at least one key attribute was found; the summary
            // set comes first, followed by the adjustor members.
            if (!granularityAdjustorAttributes.None())
                return DomGeneratorHelper.AggregateWithCrossJoin(new[] {summarySet}.Concat(GranularityAdjustorHelper.BuildGranularityAdjustorSet(granularityAdjustorAttributes, _cellSetDomGenerator)));
            
            return summarySet;
        }
    }
}
