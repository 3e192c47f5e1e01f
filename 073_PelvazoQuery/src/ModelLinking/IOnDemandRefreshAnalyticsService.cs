/*
 * Asks whether a connection's model has published on-demand support, reports refresh support for
 * named measure groups, and starts a refresh of those groups.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using GarmeFen.Core.Resources.DataSources;

namespace Pelvazo.Query.ModelLinking
{
    /// <summary>
    /// A service for incremental on demand refreshs
    /// </summary>
    public interface IOnDemandRefreshAnalyticsService
    {
        bool HasPublishedOnDemandSupport(ICubeConnectionInfo connection);

        OnDemandResults RetrieveOnDemandRefreshSupport(ICubeConnectionInfo connection, IReadOnlyList<string> measureGroupNames);

        /// <summary>
        /// Runs asynchronously; the task yields an IRefreshResult.
        /// </summary>
        Task<IRefreshResult> RefreshData(ICubeConnectionInfo connection, IReadOnlyList<string> measureGroupNames, string companyId, OnDemandTriggerDetails trigger);
    }
}
