/*
 * Applies or removes a reference template on the query parts behind the selected placeholder tabs,
 * acting as a toggle. ApplyTemplate first rejects unsupported pairs of default field type and
 * template type. When the parts came from a single wrapper, it boxes the part for the
 * placeholder's field type and writes it back into the designer and base queries. For member and
 * hierarchy fields the parts are unwrapped, and the template instance is then removed from all of
 * them if every one already has it, or otherwise added where it is missing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Pelvazo.Collections;
using Pelvazo.Query.QueryParts;
using GarmeFen.Core.Persistence.SearchFilters;
using GarmeFen.Core.Resources;
using GarmeFen.Core.Security;
using GarmeFen.Resources.Query.ExpressionTemplates;

namespace GarmeFen.Portal.Controls.QueryDesigners.QueryPlaceholders.QueryPlaceholderHelpers.Handlers
{
    internal class ReferenceTemplateApplicator : TemplateApplicator
    {
        /// <summary>
        /// Returns the affected parts as new tabs; source tabs are removed only when the parts were
        /// not taken from a wrapper.
        /// </summary>
        public override QueryModificationResult ApplyTemplate()
        {
            if (InvalidQueryPartTypeConversion)
            {
                throw new InvalidOperationException("Reference templates only support set in/set out, member in/member out, attribute in/column out, member in/calculation set out.");
            }

            var x = ApplyReferenceTemplateToQueryPart();
            var applyTemplate = new QueryModificationResult();
            applyTemplate.NewTabs.AddRange(x);
            applyTemplate.RemoveSourceTabs = !IsSingleQueryPartInWrapper;
            return applyTemplate;
        }

        private IReadOnlyList<IQueryPart> ApplyReferenceTemplateToQueryPart()
        {
            var queryParts = OriginalQueryParts;            
            if(IsSingleQueryPartInWrapper)
            {
                queryParts = new[] { OriginalQueryParts.Single().BoxedForTemplateFieldType(Placeholder.FieldType) }; //if the placeholder type doesn't match template type.
                Helper.ReplaceQueryPart(QueryPartWrapper, queryParts.Single());
                Helper.ApplyDesignerQueryToBaseQuery();
            }

            // The cast throws InvalidCastException if any part, after unwrapping, does not
            // implement ITemplateAugmentable.
            var templateAugmentables = GetQueryPartsAsDefaultFieldType(queryParts).Cast<ITemplateAugmentable>().ToList();
            ToggleReferenceTemplate(templateAugmentables);
            return queryParts;
        }

        private void ToggleReferenceTemplate(IReadOnlyList<ITemplateAugmentable> templateAugmentables)
        {
            // An empty list satisfies All, so it takes the removal path, which then does nothing.
            // Example: with two parts where only one has the template, the apply path runs and
            // only the second part gets a clone added.
            if(templateAugmentables.All(IsTemplateInstanceApplied))
            {
                RemoveAppliedTemplateInstance(templateAugmentables);
            }
            else
            {
                ApplyNewTemplateInstance(templateAugmentables);
            }
        }

        private void RemoveAppliedTemplateInstance(IEnumerable<ITemplateAugmentable> templateAugmentables)
        {
            foreach(ITemplateAugmentable templateAugmentable in templateAugmentables)
            {
                templateAugmentable.TemplateInstances.RemoveAll(MatchesApplicatorTemplate);
            }
        }

        private void ApplyNewTemplateInstance(IReadOnlyList<ITemplateAugmentable> templateAugmentables)
        {
            if(IsRadioStyleReferenceTemplateGroup)
            {
                RemoveOtherTemplatesInToggleGroup(templateAugmentables);
            }

            foreach(ITemplateAugmentable templateAugmentable in templateAugmentables)
            {
                if(!IsTemplateInstanceApplied(templateAugmentable))
                {
                    // Each part receives its own clone rather than the shared
                    // ApplicatorTemplateInstance.
                    templateAugmentable.TemplateInstances.Add(ApplicatorTemplateInstance.Clone());
                }                
            }
        }

        private void RemoveOtherTemplatesInToggleGroup(IEnumerable<ITemplateAugmentable> templateAugmentables)
        {
            // Hash set of the ids of every template resource the search finds in the applicator's
            // toggle group. Removing these before the add loop leaves the applied template as the
            // only one of its group on each part.
            var toggleGroupExpressionTemplateIds = GetToggleGroupExpressionTemplateIds().ToHashSet();
            foreach (var templateAugmentable in templateAugmentables)
            {
                templateAugmentable.TemplateInstances.RemoveAll(n=>toggleGroupExpressionTemplateIds.Contains(n.TemplateInstance.TemplateResource.Id));
            }
        }

        private IEnumerable<Guid> GetToggleGroupExpressionTemplateIds()
        {
            ISearchFilter searchFilter = new ReferenceTemplateToggleGroupFilter(ApplicatorTemplateInstance.TemplateInstance.ReferenceTemplateToggleGroupId);
            // The search is scoped to the current organization, passing null when there is none,
            // and to the current user.
            return SecureResourceService.Static.SearchAllResourceProperties(Organization.Current?.TypedId, User.CurrentUser, searchFilter).Select(t=>t.Id).ToList();
        }

        /// <summary>
        /// This is true for ToggleType.RadioButton, which is the type that gets the radio-style handling
        /// here.
        /// </summary>
        private bool IsRadioStyleReferenceTemplateGroup => ApplicatorTemplateInstance.TemplateInstance.ReferenceTemplateToggleType == ToggleType.RadioButton;

        private bool IsTemplateInstanceApplied(ITemplateAugmentable templateAugmentable)
        {
            return templateAugmentable.TemplateInstances.Any(MatchesApplicatorTemplate);
        }

        private bool MatchesApplicatorTemplate(TypedTemplateInstance templateInstance)
        {
            return templateInstance.TemplateResourceReference.Id == ApplicatorTemplateInstance.TemplateResourceReference.Id;
        }

        private IEnumerable<IQueryPart> GetQueryPartsAsDefaultFieldType(IEnumerable<IQueryPart> queryParts)
        {
            FieldType fieldType = DefaultFieldType;
            if (fieldType == FieldType.Hierarchy || fieldType == FieldType.Member)
            {
                // For member and hierarchy fields, each part is replaced by the result of
                // unwrapping past referenced query parts, with reference templates ignored during
                // the unwrap. Other field types use the parts as given.
                return queryParts.Select(qp => qp.UnwrapPastReferencedQueryPart(ignoreReferenceTemplates: true));
            }
            return queryParts;
        }

        /// <summary>
        /// True unless the pair of default field type and template type is one of four: member with
        /// attribute out, set with single or summary template, member with slicer template, or
        /// hierarchy with attribute out. Example: a set default field with a slicer template
        /// matches none of them, so ApplyTemplate throws.
        /// </summary>
        private bool InvalidQueryPartTypeConversion => !MemberInMemberOut && !SetInSetOut && !MemberInCalculationSetOut && !HierarchyInMemberOut;

        private bool MemberInMemberOut => DefaultFieldType == FieldType.Member && ApplicatorTemplateInstance.TemplateInstance.TemplateType == TemplateType.AttributeOutTemplate;

        private bool SetInSetOut => DefaultFieldType == FieldType.Set && (ApplicatorTemplateInstance.TemplateInstance.TemplateType == TemplateType.SingleTemplate || ApplicatorTemplateInstance.IsSummaryTemplate());

        private bool MemberInCalculationSetOut => DefaultFieldType == FieldType.Member && ApplicatorTemplateInstance.TemplateInstance.TemplateType == TemplateType.SlicerTemplate;

        private bool HierarchyInMemberOut => DefaultFieldType == FieldType.Hierarchy && ApplicatorTemplateInstance.TemplateInstance.TemplateType == TemplateType.AttributeOutTemplate;
    }
}
