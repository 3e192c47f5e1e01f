/*
 * Reads the schema of the warehouse database behind one operation context and stores it through a
 * schema repository made for that context's command executor. The factory is a single instance
 * that holds the shared schema provider and repository factory, and it gives each job its own
 * context, so a job is bound to one warehouse. PerformAction lets no exception escape: it records
 * the exception instead, and IsInError then reports the failure to the Job base class, whose
 * ErrorBehavior here is Fail.
 */
using System;
using System.Threading;
using Autofac.AttributeExtensions;
using Serilog;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.DomainModel.Pipelines.Jobs;
using ObmeDor.Core.DomainModel.Processing.Jobs;
using ObmeDor.Core.Jobs;
using ObmeDor.Core.Security.Warehouse;

namespace ObmeDor.UI.OData.MsSql
{
    /// <summary>
    /// Reads the published warehouse's schema and stores it for the OData feed, which reads it back
    /// (SecureODataDatabaseSchemaProvider) and asks for a republish while there is none.
    /// </summary>
    internal class PublishODataSchemaJob : Job, IPublishODataSchemaJob
    {
        private readonly IWarehouseOperationContext _warehouseOperationContext;
        private readonly MsSqlODataDatabaseSchemaProvider _schemaProvider;
        private readonly IODataWarehouseSchemaRepositoryFactory _schemaRepositoryFactory;

        public PublishODataSchemaJob(IWarehouseOperationContext warehouseOperationContext, MsSqlODataDatabaseSchemaProvider schemaProvider,
            IODataWarehouseSchemaRepositoryFactory schemaRepositoryFactory)
        {
            _warehouseOperationContext = warehouseOperationContext;
            _schemaProvider = schemaProvider;
            _schemaRepositoryFactory = schemaRepositoryFactory;
        }

        public override JobErrorBehavior ErrorBehavior => JobErrorBehavior.Fail;

        /// <summary>
        /// Null until a run fails. It then holds the exception caught in that run, and IsInError
        /// reads it.
        /// </summary>
        public Exception Exception { get; private set; }

        protected override bool IsInError => Exception != null;

        protected override void PerformAction(ILogger logger, CancellationToken cancellationToken)
        {
            try
            {
                ODataDatabaseSchema schema;
                // The connection lives only for the schema read. The using block disposes it
                // before the schema is stored.
                using (var connection = _warehouseOperationContext.CommandExecutor.GetDbConnection())
                    schema = _schemaProvider.CreateDatabaseSchema(connection.Value);

                // Reached only when the read succeeded. A failed read skips the store, so whatever
                // the repository held before is left as it was.
                _schemaRepositoryFactory.Create(_warehouseOperationContext.CommandExecutor).SetSchema(schema);
            }
            catch (Exception ex)
            {
                // Every exception from either step ends up here, cancellation included. It is
                // logged as a warning and kept in Exception instead of being rethrown.
                logger.Warning(ex, "Failed to publish the OData schema");
                Exception = ex;
            }
        }
    }

    [SingleInstance(As = new[] { typeof(IPublishODataSchemaJobFactory) })]
    internal class PublishODataSchemaJobFactory : IPublishODataSchemaJobFactory
    {
        private readonly MsSqlODataDatabaseSchemaProvider _schemaProvider;
        private readonly IODataWarehouseSchemaRepositoryFactory _schemaRepositoryFactory;

        public PublishODataSchemaJobFactory(MsSqlODataDatabaseSchemaProvider schemaProvider, IODataWarehouseSchemaRepositoryFactory schemaRepositoryFactory)
        {
            _schemaProvider = schemaProvider;
            _schemaRepositoryFactory = schemaRepositoryFactory;
        }

        // Each call builds a new job bound to the given context. The factory keeps no
        // per-warehouse state of its own.
        public IPublishODataSchemaJob Create(IWarehouseOperationContext warehouseOperationContext) =>
            new PublishODataSchemaJob(warehouseOperationContext, _schemaProvider, _schemaRepositoryFactory);
    }
}
