/*
 * Declares two checks for whether a stored preview is stale, one for a pipeline and one for a data
 * script, and each can be cancelled.
 */
using System.Threading;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Processing.Scripts;

namespace ObmeDor.Core.DomainModel.Preview
{
    public interface IWarehousePreviewStateLookup
    {
        bool IsPreviewStale(IPipeline pipeline, CancellationToken cancellationToken);
        bool IsPreviewStaleForScript(IDataScript dataScript, CancellationToken cancellationToken);
    }
}
