/*
 * Collects the localizable strings of a query part container by walking its top-level query parts
 * with a traversing visitor. The visitor concatenates what each visited part yields, and most part
 * kinds yield nothing.
 */
using Autofac.AttributeExtensions;
using System.Collections.Generic;
using System.Linq;
using GarmeFen.Core.Localization;
using Pelvazo.Collections.Trees;
using Pelvazo.Query.QueryParts;

namespace Pelvazo.Query;

[SingleInstance(As = new[] { typeof(IQueryPartContainerLocalizationProvider) })]
public class QueryPartContainerLocalizationProvider : IQueryPartContainerLocalizationProvider
{
    public IEnumerable<LocalizableString> LocalizableStrings(IQueryPartContainer queryPartContainer) =>
        new LocalizableStringFinder().Visit(queryPartContainer.TopLevelQueryParts());

    private class LocalizableStringFinder : TraversingQueryVisitor<IEnumerable<LocalizableString>>
    {
        /// <summary>
        /// A constant numeric template yields nothing; otherwise the description is always yielded,
        /// and the name only under the condition below.
        /// </summary>
        public override IEnumerable<LocalizableString> NumericTemplate(NumericTemplateInstance numericTemplateInstance)
        {
            if (QueryPart.IsConstant(numericTemplateInstance))
                yield break;
            if (!numericTemplateInstance.IsUntitled() && !numericTemplateInstance.NameIsCopyOfTemplateName()) // Untitled and copy of template names are not localizable
                yield return numericTemplateInstance.Name; // Name may be localized
            yield return numericTemplateInstance.Description;
        }

        /// <summary>
        /// Only fields typed SetList are followed, and only instance values that really are SetList
        /// objects are visited, so strings nested inside set templates are flattened into the
        /// result.
        /// </summary>
        public override IEnumerable<LocalizableString> SetTemplate(SetTemplateInstance setTemplateInstance) =>
            setTemplateInstance.Fields
                .Where(f => f.Value.FieldType == FieldType.SetList)
                .Select(f => setTemplateInstance.GetInstanceValue(f.Key))
                .OfType<SetList>()
                .SelectMany(Visit);

        /// <summary>
        /// Typed templates, calculated members, named sets and template-augmentable parts
        /// contribute no strings of their own.
        /// </summary>
        public override IEnumerable<LocalizableString> Template(TypedTemplateInstance typedTemplateInstance) => DefaultReturnValue;

        public override IEnumerable<LocalizableString> PelvazoCalculatedMember(PelvazoCalculatedMemberInstance pelvazoCalculatedMemberInstance) => DefaultReturnValue;

        public override IEnumerable<LocalizableString> PelvazoNamedSet(PelvazoNamedSetInstance pelvazoNamedSetInstance) => DefaultReturnValue;

        protected override IEnumerable<LocalizableString> TemplateAugmentable(ITemplateAugmentable templateAugmentable) => DefaultReturnValue;

        /// <summary>
        /// Combines the results of sibling parts in the order the visitor passes them.
        /// </summary>
        protected override IEnumerable<LocalizableString> Aggregate(IEnumerable<LocalizableString> one, IEnumerable<LocalizableString> two) => one.Concat(two);

        protected override IEnumerable<LocalizableString> DefaultReturnValue => []; // No localizable strings
    }
}
