/*
 * Builds calculated member view states that share one placeholder helper provider. The state
 * pocket key passed to CreateForStatePocket picks which helper each state uses.
 */
using GarmeFen.Portal.Controls.QueryDesigners.QueryPlaceholders.QueryPlaceholderHelpers;
using Pelvazo.Query;
using Pelvazo.Query.QueryParts;
using Pelvazo.Web.Core.Resources;


namespace GarmeFen.Portal.ViewStates
{
    public class CalculatedMemberViewStateFactory : IResourceViewStateFactory<PelvazoCalculatedMember>
    {
        private readonly IPlaceholderHelperProvider placeholderHelperProvider;

        public CalculatedMemberViewStateFactory(IPlaceholderHelperProvider placeholderHelperProvider)
        {
            this.placeholderHelperProvider = placeholderHelperProvider;
        }

        public IResourceViewState Create(PelvazoCalculatedMember resource, ViewStateKey viewStateKey)
        {
            // Plain creation passes a null state pocket key, so the view state asks the provider
            // for its helper under null.
            return CreateForStatePocket(resource, viewStateKey, null);
        }

        public IResourceViewState CreateForStatePocket(PelvazoCalculatedMember resource, ViewStateKey viewStateKey, string statePocketKey)
        {
            return new CalculatedMemberViewState(resource, viewStateKey, statePocketKey, placeholderHelperProvider);
        }
    }
}
