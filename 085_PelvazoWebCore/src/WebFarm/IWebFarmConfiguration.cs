/*
 * Extends the router connection info with web farm state: the master node, the background task
 * servers and the current machine name. It also declares calls to enable or disable the farm.
 */
using System.Collections.Generic;

namespace Pelvazo.Web.Core.WebFarm
{
    public interface IWebFarmConfiguration : IRouterConnectionInfoProvider
    {
        string MasterNode { get; }
        IReadOnlyCollection<string> BackgroundTaskServers { get; }
        bool IsWebFarmEnabled { get; }
        string CurrentMachineName { get; }

        /// <summary>
        /// Enabling takes the master node and the background task nodes together.
        /// </summary>
        void EnableWebFarm(string masterNode, IEnumerable<string> backgroundTaskNodes);
        void DisableWebFarm();
    }
}
