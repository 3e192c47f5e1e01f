using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using ObmeDor.Core.Source;
using ObmeDor.DataSource.DynamicsBCCloud.Smart.Metadata;

namespace ObmeDor.DataSource.DynamicsBCCloud.Smart
{
    /// <summary>
    /// The dimensions of a data source that a job applies.
    /// </summary>
    public interface IDynamicsBcCloudAppliedDimensionsProvider
    {
        Task<IEnumerable<DynamicsBcCloudDimension>> GetSelectedDimensions(IConfiguredDataSource dataSource, CancellationToken cancellationToken);
    }

    /// <summary>
    /// The dimensions the user chose.
    /// </summary>
    public interface IDynamicsBcCloudSelectedDimensionsProvider : IDynamicsBcCloudAppliedDimensionsProvider
    {
    }

    /// <summary>
    /// The dimensions whose pipelines the model already holds.
    /// </summary>
    public interface IDynamicsBcCloudExistingDimensionsProvider : IDynamicsBcCloudAppliedDimensionsProvider
    {
    }
}
