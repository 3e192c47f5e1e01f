/*
 * Builds publication rule view states. Each one receives the state pocket provider and the
 * placeholder helper provider it needs to resolve its child pockets and helpers.
 */
using GarmeFen.Portal.Controls;
using GarmeFen.Portal.Controls.QueryDesigners.QueryPlaceholders.QueryPlaceholderHelpers;
using GarmeFen.Resources.PublicationRules;
using Pelvazo.Web.Core.Resources;


namespace GarmeFen.Portal.ViewStates
{
    public class PublicationRuleViewStateFactory : IResourceViewStateFactory<PublicationRule>
    {
        private readonly IStatePocketProvider statePocketProvider;
        private readonly IPlaceholderHelperProvider placeholderHelperProvider;

        public PublicationRuleViewStateFactory(IStatePocketProvider statePocketProvider,
            IPlaceholderHelperProvider placeholderHelperProvider)
        {
            this.statePocketProvider = statePocketProvider;
            this.placeholderHelperProvider = placeholderHelperProvider;
        }

        public IResourceViewState Create(PublicationRule resource, ViewStateKey viewStateKey)
        {
            // Create uses a null state pocket key, so both child pocket keys are later derived
            // from the existing pocket stored under null.
            return CreateForStatePocket(resource, viewStateKey, null);
        }

        public IResourceViewState CreateForStatePocket(PublicationRule resource, ViewStateKey viewStateKey, string statePocketKey)
        {
            return new PublicationRuleViewState(resource, viewStateKey, statePocketKey, statePocketProvider, placeholderHelperProvider);
        }
    }
}
