/*
 * Chooses the icon for a solution, in this order: an uploaded icon, then the icon of the primary
 * data source's package, and last the icon already stored on the resource.
 * GetIconFromPrimaryDataSource wraps the package id and asks the packaged data source icon
 * provider for the icon. It returns None when the id is null.
 */
using System.Threading;
using System.Threading.Tasks;

using Autofac.AttributeExtensions;

using GarmeFen.Core.Resources;
using Pelvazo.Collections;
using ObmeDor.Core.Source;

namespace ObmeDor.UI.Resources
{
    [SingleInstance(As = new[] { typeof(ISolutionResourceDerivedIconProvider) })]
    public class SolutionResourceDerivedIconProvider : ISolutionResourceDerivedIconProvider
    {
        private readonly IPackagedDataSourceIconProvider _packagedDataSourceIconProvider;

        public SolutionResourceDerivedIconProvider(IPackagedDataSourceIconProvider packagedDataSourceIconProvider)
        {
            _packagedDataSourceIconProvider = packagedDataSourceIconProvider;
        }

        public async Task<Icon> GetDerivedIcon(SolutionResource resource, CancellationToken cancellationToken)
        {
            var overrideIcon = resource.UploadedIcon;
            if (overrideIcon != null)
            {
                return overrideIcon;
            }

            // A missing primary data source becomes a null package id through ?. and therefore
            // None, so Or falls back to resource.Icon.
            var newIcon = await GetIconFromPrimaryDataSource(resource.PrimaryDataSource?.PackageId, cancellationToken).ConfigureAwait(false);
            return newIcon.Or(() => resource.Icon);
        }

        public async Task<Maybe<Icon>> GetIconFromPrimaryDataSource(string dataSourcePackageId, CancellationToken cancellationToken)
        {
            if (dataSourcePackageId == null)
            {
                return Maybe.None<Icon>();
            }
            return await _packagedDataSourceIconProvider.GetIcon(new DataSourcePackageId(dataSourcePackageId), cancellationToken).ConfigureAwait(false);
        }
    }
}
