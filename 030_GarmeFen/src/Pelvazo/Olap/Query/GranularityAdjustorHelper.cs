/*
 * Shared helpers for granularity adjustors. One declares a calculated member per attribute that
 * selects the members of that attribute's last level. The other refuses any adjustment on an axis
 * that already carries calculated members.
 */
using System.Linq;
using GarmeFen.Resources.Query;
using GarmeFen.Resources.Query.DomGenerators;
using Pelvazo.Exceptions;
using Pelvazo.Mdx.MdxClass;
using Pelvazo.Query.CubeModel;
using Pelvazo.Query.QueryParts;
using Member = Pelvazo.Mdx.MdxClass.Member;

namespace Pelvazo.Olap.Query
{
    public class GranularityAdjustorHelper
    {
        public static System.Collections.Generic.IEnumerable<Member> BuildGranularityAdjustorSet(System.Collections.Generic.IEnumerable<string> filterAttributesConflictingWithAxesAndLowerInChain, CellSetDomGenerator cellSetDomGenerator)
        {
            foreach (var summarizable in filterAttributesConflictingWithAxesAndLowerInChain)
            {
                // The member's name is the attribute's unique name parts, joined and trimmed, plus
                // the adjustor token, so each attribute gets its own named member.
                var adjustor = new Member().Dimension(UniqueNameHelper.JoinTrimmedParts(summarizable) + SummarySetGranularityAdjustor.GranularityAdjustorToken);
                var parsedAttributes = new UniqueNameParser().Parse(summarizable);
                // Its definition is the members of the parsed attribute's last level, added to the
                // generator's declarations so the query can refer to the member by name.
                var expression = DomGeneratorHelper.BuildMembers(GetLastLevelMdx(parsedAttributes));
                cellSetDomGenerator.AddToDeclarationExpressions(ExpressionType.Member, adjustor, expression);

                // This is a lazy iterator: a declaration is added only when the caller enumerates
                // that item, so a result that is never enumerated declares nothing.
                yield return adjustor;
            }
        }

        private static MdxFunction GetLastLevelMdx(IMdxObject member)
        {
            // Builds an expression of the form attribute.Levels(attribute.Levels.Count - 1).
            // Levels are indexed from zero, so with three levels this picks index 2, the last one.
            return DomGeneratorHelper.WithFunction(member, FunctionName.Levels).Parameter(DomGeneratorHelper.Subtract(DomGeneratorHelper.WithFunction(DomGeneratorHelper.WithFunction(member, FunctionName.Levels), FunctionName.Count), 1));
        }

        public static void ThrowIfGranularityAdjustmentRequiredAndCalculatedMembersExist(System.Collections.Generic.IEnumerable<string> granularityAdjustorAttributes, Axis axis, ICalculatedMembersProvider calculatedMembersProvider)
        {
            var calculatedMembersExistOnAxis = calculatedMembersProvider.GetCalculatedMembers(axis).Any();

            // Throws only when both conditions hold. An empty attribute list never throws, but the
            // provider is still asked for the axis's calculated members first.
            if (granularityAdjustorAttributes.Any() && calculatedMembersExistOnAxis)
                throw new LocalizedException("Granularity adjustor attributes and calculated members cannot exist on the same axis", QueryText.TotalsNotSupportedWhenSlicingBySameHierarchyAndWithCalculationsOnAxis);
        }
    }
}
