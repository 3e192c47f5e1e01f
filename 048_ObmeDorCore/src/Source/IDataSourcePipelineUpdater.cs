/*
 * ShouldUpdatePipeline reports whether an update applies, and Update carries it out. Both are
 * asynchronous and cancellable.
 */
using System.Threading;
using System.Threading.Tasks;

namespace ObmeDor.Core.Source;

public interface IDataSourcePipelineUpdater
{
    Task<bool> ShouldUpdatePipeline(CancellationToken cancellationToken);
    Task Update(CancellationToken cancellationToken);
}
