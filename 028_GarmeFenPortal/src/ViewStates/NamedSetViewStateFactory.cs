/*
 * Builds named set view states that share one placeholder helper provider. The state pocket key
 * given to CreateForStatePocket picks which helper each state uses.
 */
using GarmeFen.Portal.Controls.QueryDesigners.QueryPlaceholders.QueryPlaceholderHelpers;
using Pelvazo.Query;
using Pelvazo.Query.QueryParts;
using Pelvazo.Web.Core.Resources;


namespace GarmeFen.Portal.ViewStates
{
    public class NamedSetViewStateFactory : IResourceViewStateFactory<PelvazoNamedSet>
    {
        private readonly IPlaceholderHelperProvider placeholderHelperProvider;

        public NamedSetViewStateFactory(IPlaceholderHelperProvider placeholderHelperProvider)
        {
            this.placeholderHelperProvider = placeholderHelperProvider;
        }

        public IResourceViewState Create(PelvazoNamedSet resource, ViewStateKey viewStateKey)
        {
            // Create passes a null state pocket key through to the same constructor.
            return CreateForStatePocket(resource, viewStateKey, null);
        }

        public IResourceViewState CreateForStatePocket(PelvazoNamedSet resource, ViewStateKey viewStateKey, string statePocketKey)
        {
            return new NamedSetViewState(resource, viewStateKey, statePocketKey, placeholderHelperProvider);
        }
    }
}
