using System.Threading;
using ObmeDor.Core.DomainModel.Pipelines;

namespace ObmeDor.Core.IncrementalLoad
{
    /// <summary>
    /// Decides whether a warehouse table preview must be rebuilt.
    /// </summary>
    public interface IWarehouseTablePreviewStateManager
    {
        /// <summary>
        /// Returns true if there is no matching pipeline summary, or if the current pipeline's settings 
        /// differ from those of the pipeline summary
        /// </summary>
        bool IsStale(IPipeline pipeline, CancellationToken cancellationToken);
    }
}
