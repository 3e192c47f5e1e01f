/*
 * Builds the summary tree for a publication rule: the shared resource property nodes, then one
 * category holding a table of rule-specific rows. Helper builders turn recipients, slices, filters
 * and resource references into nodes. Optional rows are emitted only when their content is
 * non-empty. The attribute registers the class for PublicationRule, and Build wraps the node
 * sequence in a resource node through the factory.
 */
using System.Collections.Generic;
using System.Linq;
using Pelvazo.Attributes;
using GarmeFen.Core.Localization;
using GarmeFen.Portal.Controls;
using GarmeFen.Portal.Controls.UserControls.ResourceControls;
using GarmeFen.Portal.Controls.UserControls.ResourceControls.PublicationRules;
using GarmeFen.Portal.Models.Summaries;
using GarmeFen.Resources;
using GarmeFen.Resources.PublicationRules;
using Pelvazo.Text;
using Pelvazo.Web.Core.Models.Summaries;
using Pelvazo.Web.Core.Models.Summaries.SummaryNodes;

namespace GarmeFen.Portal.Models
{
    [ImplementationFor(typeof(PublicationRule))]
    public class PublicationRuleSummaryBuilder : ResourceSummaryBuilder<PublicationRule>
    {
        private readonly IResourcePropertiesSummaryBuilder _propertiesBuilder;
        private readonly RecipientSummaryBuilder _recipientSummaryBuilder;
        private readonly ResourceReferencesSummaryBuilder _resourceReferencesSummaryBuilder;
        private readonly FiltersSummaryBuilder _filterSummaryBuilder;
        private readonly SlicesSummaryBuilder _slicesSummaryBuilder;
        private readonly IResourceNodeFactory _resourceNodeFactory;

        public PublicationRuleSummaryBuilder(IResourcePropertiesSummaryBuilder propertiesBuilder, RecipientSummaryBuilder recipientSummaryBuilder, ResourceReferencesSummaryBuilder resourceReferencesSummaryBuilder, FiltersSummaryBuilder filterSummaryBuilder, SlicesSummaryBuilder slicesSummaryBuilder, IResourceNodeFactory resourceNodeFactory)
        {
            _propertiesBuilder = propertiesBuilder;
            _recipientSummaryBuilder = recipientSummaryBuilder;
            _resourceReferencesSummaryBuilder = resourceReferencesSummaryBuilder;
            _filterSummaryBuilder = filterSummaryBuilder;
            _slicesSummaryBuilder = slicesSummaryBuilder;
            _resourceNodeFactory = resourceNodeFactory;
        }

        /// <summary>
        /// The resource provider argument is not used; all nodes come from the injected builders.
        /// </summary>
        protected override IResourceNode Build(PublicationRule item, ISummaryResourceProvider resourceProvider)
        {
            return _resourceNodeFactory.Create(item, ResourceSummary(item));
        }

        private IEnumerable<ISummaryNode> ResourceSummary(PublicationRule item)
        {
            // Property nodes come first, then the rule category, and both are produced lazily when
            // enumerated.
            return _propertiesBuilder.Build(item.Properties).Concat(BuildSummary(item));
        }

        private IEnumerable<ISummaryNode> BuildSummary(PublicationRule publicationRule)
        {
            yield return new CategoryNode(ResourceText.TypeName_PublicationRule,
                new TableNode(BuildPublicationRuleSummary(publicationRule)));
        }

        private IEnumerable<PropertyRowNode> BuildPublicationRuleSummary(PublicationRule publicationRule)
        {
            // A rule without a subject passes null into the StringNode through the
            // null-conditional access.
            yield return new PropertyRowNode(PublicationRuleText.Label_Subject,
                new StringNode(publicationRule.Subject?.Value));

            yield return new PropertyRowNode(PublicationRuleText.Label_From,
                new ValueNode(publicationRule.FromAddress));

            // Member publications list recipient slices, built from the slicer, its connection and
            // the rule's properties. Other rules list every recipient, each turned into a node by
            // visiting it with the recipient builder.
            if (publicationRule.IsMemberPublication)
            {
                var sliceNodes = _slicesSummaryBuilder.Build(publicationRule.RecipientsSlicer,
                    publicationRule.RecipientSlicingConnection, publicationRule.Properties);
                yield return new PropertyRowNode(PublicationRuleText.Label_RecipientSlices,
                    new ListNode(sliceNodes, false));
            }
            else
            {
                var recipientNodes = publicationRule.AllRecipients.Select(r => r.Accept(_recipientSummaryBuilder));
                yield return new PropertyRowNode(PublicationRuleText.Label_Recipients,
                    new ListNode(recipientNodes));
            }

            // ToList runs the filter builder once, so the Any check and the ListNode share one
            // result. The Filters row is skipped when no node was produced.
            var filterNodes = _filterSummaryBuilder.Build(publicationRule, publicationRule.Filters, publicationRule.Properties).ToList();
            if (filterNodes.Any())
            {
                yield return new PropertyRowNode(ResourceControlText.Label_Filters,
                    new ListNode(filterNodes));
            }

            // This row is always emitted, with an empty label for a destination type that
            // GetDestinationLabel does not match.
            yield return new PropertyRowNode(PublicationRuleText.Label_DistributionType,
                new ValueNode(GetDestinationLabel(publicationRule.Destination)));

            var attachments = _resourceReferencesSummaryBuilder
                .Build(publicationRule.Properties, publicationRule.Attachments).ToList();
            // The attachment format row appears only alongside at least one attachment node, so a
            // rule without attachments shows neither row.
            if (attachments.Any())
            {
                yield return new PropertyRowNode(PublicationRuleText.Label_AttachmentFormat,
                    new ValueNode(publicationRule.AttachmentFormat.GetLocalized()));
                yield return new PropertyRowNode(PublicationRuleText.Label_Attachments,
                    new ListNode(attachments));
            }


            // Conditions of the boolean condition are summarized with the same reference builder.
            // The row appears only when that yields a node.
            var filterConditions = _resourceReferencesSummaryBuilder
                .Build(publicationRule.Properties, publicationRule.BooleanCondition.Conditions).ToList();
            if (filterConditions.Any())
            {
                yield return new PropertyRowNode(PublicationRuleText.Label_FilterConditions,
                    new ListNode(filterConditions));
            }

            // Rich-text content is shown only when the message's readable HTML is non-empty.
            if (publicationRule.Message.ResourceForRead.ContentHtml.IsNotEmpty())
            {
                yield return new PropertyRowNode(ResourceSummaryText.Label_RichTextContent,
                    new StringNode(publicationRule.Message.ResourceForRead.ContentHtml));
            }

            // Unlike the conditional rows above, the three boolean rows from here on are always
            // emitted.
            yield return new PropertyRowNode(PublicationRuleText.Label_FilterConditions,
                new BooleanNode(publicationRule.FilterConditions));

            yield return new PropertyRowNode(PublicationRuleText.Label_Disable,
                new BooleanNode(publicationRule.Disabled));

            yield return new PropertyRowNode(PublicationRuleText.Label_NotifyDistributionResults,
                new BooleanNode(publicationRule.NotifyOwnerOfDistributionInfo));
        }

        /// <summary>
        /// Chooses a label by matching the destination's runtime type. Personal folder and custom
        /// destinations are formatted into the Label_PublishTo template, the custom one with its
        /// destination's folder path and name. Any other type, and null, yields an empty string.
        /// </summary>
        private static string GetDestinationLabel(PublicationDestination destination)
        {
            switch (destination)
            {
                case EmailPublicationDestination:
                    return PublicationRuleText.Label_Email;
                case PersonalFolderPublicationDestination:
                    return ResourceSummaryText.Label_PublishTo.FormatWith(PublicationRuleText.Label_PersonalFolder);
                case SlackPublicationDestination:
                    return PublicationRuleText.Label_Slack;
                case CustomPublicationDestination customDestination:
                    return ResourceSummaryText.Label_PublishTo.FormatWith(customDestination.Destination.ResourceProperties.FolderPathWithName);
                default:
                    return string.Empty;
            }
        }
    }
}
