/*
 * Produces the warehouse schema a given user may see through OData. It reads the full published
 * schema over the model's warehouse login, then keeps only the tables that the pipeline access
 * check grants to that user.
 */
using System.Linq;
using System.Threading;
using Autofac.AttributeExtensions;
using Pelvazo.Collections;
using ObmeDor.Core.Security;
using ObmeDor.Core.Security.Warehouse;
using ObmeDor.Core.Warehouse;
using ObmeDor.UI.OData.Security;
using ObmeDor.UI.Resources;

namespace ObmeDor.UI.OData
{
    [SingleInstance(As = new[] { typeof(IODataDatabaseSchemaProvider) })]
    internal class SecureODataDatabaseSchemaProvider : IODataDatabaseSchemaProvider
    {
        private readonly IODataPipelineAccessFactory accessFactory;
        private readonly IODataWarehouseSchemaRepositoryFactory schemaRepositoryFactory;
        private readonly IModelWarehouseConnectionProvider connectionProvider;

        public SecureODataDatabaseSchemaProvider(
            IODataPipelineAccessFactory accessFactory,
            IODataWarehouseSchemaRepositoryFactory schemaRepositoryFactory,
            IModelWarehouseConnectionProvider connectionProvider)
        {
            this.accessFactory = accessFactory;
            this.schemaRepositoryFactory = schemaRepositoryFactory;
            this.connectionProvider = connectionProvider;
        }

        public ODataDatabaseSchema CreateDatabaseSchema(
            PublishedModelResource publishedModelResource,
            UserId user,
            CancellationToken cancellationToken)
        {
            // The schema is read first, so an unpublished model fails with
            // ODataModelPublishingRequiredException before any access checker is created.
            var schema = this.GetSchema(publishedModelResource, cancellationToken);
            var pipelineAccess = this.accessFactory.Create(publishedModelResource, cancellationToken);
            return new ODataDatabaseSchema(
                schema.Tables
                    .Where(t => pipelineAccess.HasAccess(user, new PipelineTableName(t.Name)))
                    .ToArray());
        }

        private ODataDatabaseSchema GetSchema(PublishedModelResource publishedModelResource, CancellationToken cancellationToken)
        {
            // The executor is disposed as soon as retrieval finishes, whether it returned a schema
            // or threw.
            using (var commandExecutor = this.connectionProvider.GetWarehouseExecutor(publishedModelResource))
            {
                return this.schemaRepositoryFactory.Create(commandExecutor)
                    .Retrieve(cancellationToken)
                    .OrThrow(new ODataModelPublishingRequiredException());
            }
        }
    }
}
