using GarmeFen.Resources.CellSets;
using Pelvazo.Query.ModelLinking;

namespace GarmeFen.Presentation.CellSets
{
    // The rest of CellSetResultBuilder: whether the viewer offers on-demand refresh, from the services its constructor takes.
    public partial class CellSetResultBuilder
    {
        /// <summary>
        ///     Whether the resource's viewer offers on-demand refresh: the licence allows it for all users, or for designers
        ///     and the current user may design the resource; and the connection's model has published on-demand support.
        /// </summary>
        private bool HasOnDemandRefreshSupport(CellSetResource resource)
        {
            bool licensed = this.onDemandRefreshLicenseEvaluator.GetOnDemandRefreshLicenseStatus() switch
            {
                OnDemandRefreshLicenseStatus.AllUsers => true,
                OnDemandRefreshLicenseStatus.DesignersOnly => this.userProvider.UserAvailable
                                                              && this.securityService.CanDesignType(resource, this.userProvider.User),
                _ => false
            };

            return licensed
                   && resource.Connection != null
                   && this.onDemandRefreshAnalyticsService.HasPublishedOnDemandSupport(resource.Connection);
        }
    }
}
