/*
 * Set list placeholder helper that edits a publication rule's recipients slicer. The rule, the
 * option provider and two flags live in the state pocket, so a helper rebuilt from the pocket
 * alone keeps them. Each edit path writes the helper's sets back to
 * PublicationRule.RecipientsSlicer: removing a query part, building a drop response, and
 * ClearSets. The removal and response paths also switch a member publication to email when its
 * destination cannot publish members. A disabled helper refuses drops with an error message. A
 * response that changed the placeholder marks the slicer changed, forces recipient members to be
 * regenerated, and sends client refresh actions.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GarmeFen.Core.Resources.DataSources;
using GarmeFen.Portal;
using GarmeFen.Portal.Controls.QueryDesigners.QueryPlaceholders.QueryPlaceholderHelpers.Handlers;
using GarmeFen.Portal.Controls.UserControls.ResourceControls.PublicationRules;
using GarmeFen.Presentation;
using GarmeFen.Resources.PublicationRules;
using GarmeFen.Resources.Query.QueryBuilders;
using Pelvazo.Olap.Query;
using Pelvazo.Query.QueryParts;

namespace GarmeFen.Portal.Controls.QueryDesigners.QueryPlaceholders.QueryPlaceholderHelpers
{
    public class PublicationRuleRecipientSlicerPlaceholderHelper
        : SetListPlaceholderHelper
    {
        private const string PublicationRuleKey = "PublicationRuleKey";
        private const string OptionProviderKey = "OptionProviderKey";
        private const string EnabledKey = "Enabled";
        private const string RecipientSlicerChangedKey = "RecipientSlicerChanged";

        public PublicationRuleRecipientSlicerPlaceholderHelper(IStatePocket statePocket)
            : base(statePocket)
        {
        }

        /// <summary>
        /// The base is seeded with the rule's current RecipientsSlicer as the set list this helper
        /// edits.
        /// </summary>
        public PublicationRuleRecipientSlicerPlaceholderHelper(PublicationRule publicationRule,
                                                               IStatePocket statePocket,
                                                               ICubeConnectionInfo connection,
                                                               TemplateInstanceStackController tiesController,
                                                               IDictionary<Guid, int> placeholderSizes,
                                                               PublicationRuleViewOptionProvider optionProvider)
            : base(publicationRule.RecipientsSlicer, statePocket, connection, tiesController, placeholderSizes, false)
        {
            PublicationRule = publicationRule;
            OptionProvider = optionProvider;
        }

        private PublicationRule PublicationRule
        {
            get { return (PublicationRule)StatePocket[PublicationRuleKey]; }
            set { StatePocket[PublicationRuleKey] = value; }
        }

        private PublicationRuleViewOptionProvider OptionProvider
        {
            get { return (PublicationRuleViewOptionProvider)StatePocket[OptionProviderKey]; }
            set
            {
                StatePocket[OptionProviderKey] = value;
            }
        }

        public bool Enabled
        {
            // An unset or non-bool value reads as true, so a helper is enabled until Enabled is
            // set to false.
            get { return (StatePocket[EnabledKey] as bool?) ?? true; }
            set { StatePocket[EnabledKey] = value; }
        }

        public bool RecipientSlicerChanged
        {
            get { return (StatePocket[RecipientSlicerChangedKey] as bool?) ?? false; }
            set
            {
                StatePocket[RecipientSlicerChangedKey] = value;
            }
        }

        protected override DropHandlerFactory DropHandlerFactory
        {
            // A new factory bound to this helper is built on every read.
            get { return new PublicationRuleDropHandlerFactory(this); }
        }

        protected override QueryModificationResult TypedDropOnBin(TypedQueryPlaceholder placeholder, IEnumerable<Guid> tabIds)
        {
            // When disabled, the base drop never runs, the sets stay unchanged, and the caller
            // gets the message in ErrorMessage.
            if (!Enabled)
            {
                return new QueryModificationResult { ErrorMessage = PublicationRuleText.Message_SlicerPlaceholderDisabled };
            }
            return base.TypedDropOnBin(placeholder, tabIds);
        }

        public SetListQueryPlaceholder AddRecipientSlicersPlaceholder(QueryPlaceholder placeholder)
        {
            // The shared static set list callbacks are used, and inline templates are limited to
            // InlineTemplateType.CustomSetOnly.
            return AddSetListQueryPlaceholder(
				placeholder, 
				SetListPlaceholderHelper.GetSetListDataSource, 
				SetListPlaceholderHelper.SetListAddSet, 
				SetListPlaceholderHelper.SetListAddSets, 
				InlineTemplateType.CustomSetOnly);
        }

        public override void RemoveQueryPart(Guid id, bool maintainReferences)
        {
            // The sets are written back after the base removal and before regeneration is forced,
            // so the rule already holds the reduced slicer when it regenerates.
            base.RemoveQueryPart(id, maintainReferences);
            UpdatePublicationQuery();
            PublicationRule.ForceRecipientMemberRegeneration();
        }

        protected override ActionCollection BuildDesignPlaceholderResponse(TabDropInfo actionInfo, QueryModificationResult modificationResult)
        {
            // The rule is synced before the base builds the response, on every call, whether or
            // not anything changed.
            UpdatePublicationQuery();
            var response = base.BuildDesignPlaceholderResponse(actionInfo, modificationResult);

            if (PlaceholderModified(modificationResult))
            {
                RecipientSlicerChanged = true;
                PublicationRule.ForceRecipientMemberRegeneration();
                response.Add(ClientAction.UpdateOptionItemsAction, OptionProvider.SlicerDependentItems());
                response.Add(ClientAction.EnableFieldsAction, new EnableFieldsInfo { RecipientList = !PublicationRule.IsMemberPublication });
            }

            return response;
        }

        public override void ApplyTemplateInstance(TypedTemplateInstance templateInstance)
        {
            base.ApplyTemplateInstance(templateInstance);

            // After the base applies the template instance, EnsureSingleHierarchy is run on the
            // set list with that template.
            PublicationRuleRecipientSlicersQueryBuilder
                .EnsureSingleHierarchy(SetList, templateInstance);

        }

        private static bool PlaceholderModified(QueryModificationResult modificationResult)
        {
            // Null is false. Otherwise any single condition is enough: one new tab, a removed
            // template instance, RemoveSourceTabs, or one placeholder to repopulate gives true,
            // and all four empty or false gives false.
            return modificationResult != null &&
                (modificationResult.NewTabs.Any() || modificationResult.RemovedTemplateInstance ||
                modificationResult.RemoveSourceTabs || modificationResult.RepopulatePlaceholders.Any());
        }

        private void UpdatePublicationQuery()
        {
            // The rule receives CopyOfSets, not the SetList instance this helper edits.
            PublicationRule.RecipientsSlicer = CopyOfSets;

            // A member publication whose destination does not support members has that destination
            // replaced with a new EmailPublicationDestination, and the previous destination is
            // discarded.
            if (PublicationRule.IsMemberPublication && !PublicationRule.Destination.SupportsMemberPublication)
            {
                PublicationRule.Destination = new EmailPublicationDestination();
            }
        }

        public void ClearSets()
        {
            // The live set list is cleared, then the rule is synced. Unlike the other paths, this
            // one neither checks the destination nor forces regeneration.
            SetList.Sets.Clear();
            PublicationRule.RecipientsSlicer = CopyOfSets;
        }
    }
}
