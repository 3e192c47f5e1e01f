/*
 * A do-nothing data source pipeline updater: it always reports that no update is needed, and
 * Update completes at once without doing anything.
 */
using System.Threading;
using System.Threading.Tasks;
using ObmeDor.Core.Source;

namespace ObmeDor.Core.DomainModel.Pipelines.Updaters
{
    public class NullDataSourcePipelineUpdater : IDataSourcePipelineUpdater
    {
        public Task<bool> ShouldUpdatePipeline(CancellationToken cancellationToken)
        {
            return Task.FromResult(false);
        }

        public Task Update(CancellationToken cancellationToken)
        {
            return Task.CompletedTask;
        }
    }
}
