/*
 * Looks up a data source package's icon asynchronously; the Maybe result lets an implementation
 * report that there is no icon without returning null.
 */
using System.Threading;
using System.Threading.Tasks;
using GarmeFen.Core.Resources;
using Pelvazo.Collections;
using ObmeDor.Core.Source;

namespace ObmeDor.UI.Resources
{
    public interface IPackagedDataSourceIconProvider
    {
        Task<Maybe<GarmeFen.Core.Resources.Icon>> GetIcon(DataSourcePackageId packageId, CancellationToken cancellationToken);
    }
}
