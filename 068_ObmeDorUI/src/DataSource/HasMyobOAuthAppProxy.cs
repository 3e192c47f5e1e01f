/*
 * Supplies MYOB OAuth app credentials through one shared instance registered as
 * IHasMyoboAuthAppProxy. When the MyobAutoAllocatesOAuthApps switch is on, it copies the app that
 * the injected provider allocates; when the switch is off, there is no app to allocate.
 */
using GalveDor.Core;
using System;
using System.Threading;
using System.Threading.Tasks;
using Autofac.AttributeExtensions;
using Pelvazo.DataSource.MYOB.Api;
using Pelvazo.FeatureSwitching;
using Pelvazo.Threading.Tasks;
using MyobApp = Pelvazo.DataSource.MYOB.Api.MyobApp;

namespace ObmeDor.UI.DataSource
{
    [SingleInstance(As = new[] { typeof(IHasMyoboAuthAppProxy) })]
    public class HasMyobOAuthAppProxy : IHasMyoboAuthAppProxy
    {
        private readonly MyoboAuthAppProvider _appProvider;

        public HasMyobOAuthAppProxy(MyoboAuthAppProvider appProvider)
        {
            _appProvider = appProvider;
        }

        public async Task<MyobApp> AllocatedApp(CancellationToken cancellationToken)
        {
            // With auto-allocation off this method throws, and in that same case
            // ShouldUseTestingApp reports true.
            if (!ModellerSwitch.MyobAutoAllocatesOAuthApps.Enabled)
            {
                throw new NotImplementedException();
            }

            var result = await _appProvider.AllocatedApp(cancellationToken);
            // Only Id and Secret are carried over from the provider's result into the API-layer
            // MyobApp.
            return new MyobApp { Id = result.Id, Secret = result.Secret };
        }

        public Task<bool> ShouldUseTestingApp(CancellationToken cancellationToken)
        {
            // Returns true when auto-allocation is off or debug mode is on, so debug mode selects
            // the testing app even when allocation is available.
            return (!ModellerSwitch.MyobAutoAllocatesOAuthApps.Enabled || FeatureSwitch.DebugMode.Enabled).AsTask();
        }
    }

    public class FailedToFetchMyobApp : Exception { }
}
