/*
 * Filter collection placeholder helper for a publication rule. It keeps the rule, the view option
 * provider and a filter-changed flag in its state pocket. The pocket-only constructor used on
 * rebuild therefore reads back what the full constructor stored. After the base builds a design
 * response, a result that removed source tabs sets the flag. It also adds client actions that
 * refresh slicer-dependent options and enable or disable the recipient list field.
 */
using System;
using System.Collections.Generic;
using GarmeFen.Core.Resources.DataSources;
using GarmeFen.Portal;
using GarmeFen.Portal.Controls.UserControls.ResourceControls.PublicationRules;
using GarmeFen.Presentation;
using GarmeFen.Resources.PublicationRules;
using Pelvazo.Olap.Query;
using Pelvazo.Query.QueryParts;

namespace GarmeFen.Portal.Controls.QueryDesigners.QueryPlaceholders.QueryPlaceholderHelpers
{
    public class PublicationRuleFilterPlaceholderHelper : FilterCollectionPlaceholderHelper
    {
        private const string PublicationRuleKey = "PublicationRuleKey";
        private const string FilterChangedKey = "FilterChangedKey";
        private const string OptionProviderKey = "OptionProviderKey";

        /// <summary>
        /// The rule and the option provider are written into the pocket, not into fields, so a
        /// helper rebuilt later from the same pocket sees them.
        /// </summary>
        public PublicationRuleFilterPlaceholderHelper(PublicationRule publicationRule,
                                                FilterCollection filterCollection,
                                                IStatePocket statePocket,
                                                ICubeConnectionInfo connection,
                                                TemplateInstanceStackController tiesController,
                                                IDictionary<Guid, int> placeholderSizes,
                                                PublicationRuleViewOptionProvider optionProvider)
            : base(filterCollection, statePocket, connection, tiesController, placeholderSizes)
        {
            PublicationRule = publicationRule;
            OptionProvider = optionProvider;
        }

        /// <summary>
        /// PlaceholderHelperProvider.ForStatePocket calls this constructor through Activator; all
        /// state comes from the pocket.
        /// </summary>
        public PublicationRuleFilterPlaceholderHelper(IStatePocket statePocket)
            : base(statePocket)
        {
        }

        private PublicationRule PublicationRule
        {
            get { return (PublicationRule)StatePocket[PublicationRuleKey]; }
            set { StatePocket[PublicationRuleKey] = value; }
        }

        public bool FilterChanged
        {
            // An unset key, or a value that is not a bool, reads as false.
            get { return (StatePocket[FilterChangedKey] as bool?) ?? false; }
            set
            {
                StatePocket[FilterChangedKey] = value;
            }
        }

        public PublicationRuleViewOptionProvider OptionProvider
        {
            get { return (PublicationRuleViewOptionProvider)StatePocket[OptionProviderKey]; }
            set { StatePocket[OptionProviderKey] = value; }
        }

        protected override ActionCollection BuildDesignPlaceholderResponse(TabDropInfo actionInfo, QueryModificationResult modificationResult)
        {
            var response = base.BuildDesignPlaceholderResponse(actionInfo, modificationResult);

            // Only RemoveSourceTabs triggers the extra actions; a null result, or one that only
            // adds tabs, leaves the base response unchanged.
            if (modificationResult != null && modificationResult.RemoveSourceTabs)
            {
                FilterChanged = true;
                response.Add(ClientAction.UpdateOptionItemsAction, OptionProvider.SlicerDependentItems());
                // The recipient list field is enabled exactly when the rule is not a member
                // publication.
                response.Add(ClientAction.EnableFieldsAction, new EnableFieldsInfo { RecipientList = !PublicationRule.IsMemberPublication });
            }

            return response;
        }
    }
}
