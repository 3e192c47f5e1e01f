/*
 * When a solution is persisted, this stores its derived icon and then applies its licensing name
 * and license flag.
 */
using System.Threading;

using Autofac.AttributeExtensions;

using GarmeFen.Core.Resources;
using GarmeFen.Core.Resources.ImportExport;

namespace ObmeDor.UI.Resources
{
    [SingleInstance(As = new[] { typeof(IResourcePersistHandler<SolutionResource>) })]
    public class SolutionResourcePersistHandler : IResourcePersistHandler<SolutionResource>
    {
        private readonly ISolutionResourceDerivedIconProvider _solutionIconProvider;

        public SolutionResourcePersistHandler(ISolutionResourceDerivedIconProvider solutionIconProvider)
        {
            _solutionIconProvider = solutionIconProvider;
        }

        public void HandlePersist(SolutionResource resource)
        {
            // HandlePersist returns void, so the async lookup is awaited synchronously with no
            // cancellation. Because GetDerivedIcon falls back to resource.Icon, an already stored
            // icon is kept when nothing better is found.
            resource.Icon = _solutionIconProvider.GetDerivedIcon(resource, CancellationToken.None).ConfigureAwait(false).GetAwaiter().GetResult();
            LicensingController.SetSolutionNameAndIsLicensedIfAllowed(resource, resource.SolutionNameForLicensing, resource.ShouldLicense);
        }
    }
}
