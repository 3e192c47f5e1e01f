/*
 * Drops published warehouse relationships that reference any of the given tables. It runs through
 * the command executor passed in and takes a logger and a cancellation token.
 */
namespace ObmeDor.Core.DomainModel.Pipelines.Jobs
{
    using Serilog;
    using System.Collections.Generic;
    using System.Threading;
    using Warehouse;
    using ObmeDor.SqlGraph;

    public interface IPublishedWarehouseRelationshipDropper
    {
        void DropRelationshipsThatReferenceTables(IEnumerable<NamedTableId> tableIds, IWarehouseCommandExecutor commandExecutor, ILogger logger, CancellationToken cancellationToken);
    }
}
