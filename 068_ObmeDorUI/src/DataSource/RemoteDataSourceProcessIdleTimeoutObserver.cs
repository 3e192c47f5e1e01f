/*
 * Reapplies the remote data source process idle timeout when settings change. OnNext scans the
 * changed keys for the timeout setting's key. On a match, it pushes the setting's current value to
 * the connection pools as their idle cleanup delay.
 */
using System.Collections.Generic;
using System.Linq;
using Autofac.AttributeExtensions;
using GarmeFen.Core.Settings.New;

namespace ObmeDor.UI.DataSource
{
    [SingleInstance(As = new[] { typeof(ISettingsChangedObserver) })]
    public class RemoteDataSourceProcessIdleTimeoutObserver : ISettingsChangedObserver
    {
        private readonly IWampConnectionPools pools;
        private readonly RemoteDataSourceProcessIdleTimeoutSetting idleTimeoutSetting;

        public RemoteDataSourceProcessIdleTimeoutObserver(IWampConnectionPools pools, RemoteDataSourceProcessIdleTimeoutSetting idleTimeoutSetting)
        {
            this.pools = pools;
            this.idleTimeoutSetting = idleTimeoutSetting;
        }

        public void OnNext(IList<string> changedSettings)
        {
            if (TimeoutChanged(changedSettings))
            {
                // The setting is read as seconds at notification time, so 300 becomes a
                // five-minute delay.
                pools.SetIdleCleanupDelay(System.TimeSpan.FromSeconds(idleTimeoutSetting.Value));
            }
        }

        private bool TimeoutChanged(IEnumerable<string> changedSettings)
        {
            // Uses an exact, case-sensitive key comparison; any other changed keys are ignored.
            return changedSettings.Any(s => s == idleTimeoutSetting.Key);
        }
    }
}
