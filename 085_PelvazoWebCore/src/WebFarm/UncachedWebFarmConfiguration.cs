/*
 * Hands the uncached forms of the web farm enabled flag, master node and master node URI, together
 * with the other settings and services, unchanged to WebFarmConfiguration. All behavior comes from
 * that base class, and this class only adds the IUncachedWebFarmConfiguration interface.
 */
using GarmeFen.Core.BackgroundTasks;
using GarmeFen.Core.Settings.New;

namespace Pelvazo.Web.Core.WebFarm
{
    public class UncachedWebFarmConfiguration : WebFarmConfiguration, IUncachedWebFarmConfiguration
    {
        /// <summary>
        /// Arguments are forwarded to the base constructor in the same order they arrive.
        /// </summary>
        public UncachedWebFarmConfiguration(
            UncachedWebFarmEnabled webFarmEnabled,
            UncachedMasterNode masterNode,
            BackgroundTaskServers backgroundTaskServers,
            UncachedMasterNodeUri masterNodeUri,
            ExternalUrl externalUrl,
            ExternalRouterUrl externalRouterUrl,
            ISystemSettingsStore settingsStore,
            IServerNameChecker serverNameChecker,
            IsInCloudStaticSetting isInCloud
        ) : base(
            webFarmEnabled,
            masterNode,
            backgroundTaskServers,
            masterNodeUri,
            externalUrl,
            externalRouterUrl,
            settingsStore,
            serverNameChecker,
            isInCloud
        )
        {
        }
    }
}
