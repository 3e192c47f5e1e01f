// Written from SageX3ExistingDimensionsProvider: the source's dimensions that already have a pipeline.
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using ObmeDor.Core.Source;

namespace ObmeDor.DataSource.SageX3.Smart
{
    public interface ISageX3ExistingDimensionsProvider
    {
        Task<IEnumerable<SageX3Dimension>> GetSelectedDimensions(IConfiguredDataSource dataSource, CancellationToken cancellationToken);
    }
}
