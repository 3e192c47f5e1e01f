/*
 * Creates a view in the warehouse from a query, then resolves the view id to its named schema form
 * and records it as a published view of the pipeline.
 */
using ObmeDor.SqlGraph;
using ObmeDor.Core.Warehouse;
using Serilog;
using System.Threading;

namespace ObmeDor.Core.DomainModel.Pipelines.Results
{
    public static class WarehouseOperationContextExtensions
    {
        public static void CreateAndStorePublishedView(this IWarehouseOperationContext warehouseContext,
                                                           ITableId viewId,
                                                           IQuerySql query,
                                                           IPipeline pipeline,
                                                           ILogger logger,
                                                           CancellationToken cancellationToken)
        {
            warehouseContext.CommandExecutor.CreateView(viewId, query, logger, cancellationToken);

            // The schema info must implement INamedTableIdResolver, or this cast throws
            // InvalidCastException after the view already exists.
            var schema = ((INamedTableIdResolver)warehouseContext.CommandExecutor.SchemaInfo).Resolve(viewId);

            var databaseView = new DatabaseView(schema);

            // Stored with CancellationToken.None, so the given token does not cancel this step.
            warehouseContext.PublishedViewRepository.StorePublishedView(pipeline.Id, databaseView, CancellationToken.None);
        }
    }
}
