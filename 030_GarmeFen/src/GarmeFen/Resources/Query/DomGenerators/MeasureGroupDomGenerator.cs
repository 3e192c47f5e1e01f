using Pelvazo.Mdx;
using Pelvazo.Mdx.MdxClass;
using Pelvazo.Olap.Query;
using Pelvazo.Query.QueryParts;

namespace GarmeFen.Resources.Query.DomGenerators
{
    internal class MeasureGroupDomGenerator
    {
        public MeasureGroupDomGenerator (DomGenerator domGenerator)
        {
            DomGenerator = domGenerator;
        }

        protected DomGenerator DomGenerator { get; }

        /// <summary>
        /// This method determines the type of measureGroup input
        /// for the actual Mdx retrival (unique name string, 
        /// measureGroup type ...).
        /// </summary>
        /// <returns>
        /// The mdx measureGroup dom gotten from the unique name 
        /// of the measureGroup.
        /// </returns>
        public static IMdxObject GetMdxForMatchingInputType (MeasureGroup measureGroup)
        {
            // Only the measure group name is used, quoted as a string expression.
            return (DomGeneratorHelper.AsDoubleQuotedExpression (measureGroup.MeasureGroupName));
        }

        /// <summary>
        /// Gets the real tuple level mdx dom
        /// </summary>
        public virtual IMdxObject GetMdx (MeasureGroup measureGroup)
        {
            // The quoted name becomes the argument of the measure group measures function, so the
            // result is a set of measures.
            IMdxObject measureGroupMdx = new MdxFunction (
                FunctionName.MeasureGroupMeasures,
                DomGeneratorHelper
                    .AsDoubleQuotedExpression (measureGroup.MeasureGroupName));

            // Unlike hierarchies, measure groups are always wrapped through the set variant of the
            // template wrapping.
            return (DomGenerator.GetSetWrappedInReferenceTemplates (measureGroupMdx, measureGroup));
        }
    }
}
