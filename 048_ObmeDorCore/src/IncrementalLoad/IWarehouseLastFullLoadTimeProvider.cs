/*
 * Contract for finding when a pipeline last had a full warehouse load; the answer is a Maybe.
 */
using System.Threading;
using Pelvazo.Collections;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.Warehouse;

#nullable enable

namespace ObmeDor.Core.IncrementalLoad;

public interface IWarehouseLastFullLoadTimeProvider
{
    Maybe<WarehouseTimeStamp> LastWarehouseFullLoad(IPipeline pipeline, CancellationToken cancellationToken);
}
