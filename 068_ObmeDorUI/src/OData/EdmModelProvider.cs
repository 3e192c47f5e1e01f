/*
 * Builds a fresh EDM model by reading the warehouse schema visible to the user and passing it to
 * the model builder, running each attempt under the shared OData retry policy.
 */
using System.Threading;
using Autofac.AttributeExtensions;
using Serilog;
using ObmeDor.Core.Security;
using ObmeDor.UI.Resources;
using Pelvazo.Web.Core.OData;

namespace ObmeDor.UI.OData
{
    [SingleInstance]
    internal class EdmModelProvider
    {
        private readonly IODataDatabaseSchemaProvider edmSchemaProvider;
        private readonly EdmModelBuilder edmModelBuilder;
        private readonly ILogger logger;

        public EdmModelProvider(
            IODataDatabaseSchemaProvider databaseSchemaProvider,
            EdmModelBuilder modelBuilder,
            ILogger logger)
        {
            this.edmSchemaProvider = databaseSchemaProvider;
            this.edmModelBuilder = modelBuilder;
            this.logger = logger;
        }

        public MappedEdmModel GetModel(PublishedModelResource publishedModelResource, UserId user, CancellationToken cancellationToken)
        {
            // Each retry repeats the whole schema read and model build, not just the step that
            // failed.
            return ODataRetrying.Policy.Execute(() => GetModelInner(publishedModelResource, user, cancellationToken));
        }

        private MappedEdmModel GetModelInner(PublishedModelResource publishedModelResource, UserId user, CancellationToken cancellationToken)
        {
            try
            {
                var schema = this.edmSchemaProvider.CreateDatabaseSchema(publishedModelResource, user, cancellationToken);
                return this.edmModelBuilder.BuildModel(schema);
            }
            catch (System.Exception ex)
            {
                // Logs at Information level with the model's default-culture name, then rethrows
                // with a bare throw. This keeps the original exception and stack intact for the
                // retry policy, which decides whether to try again.
                this.logger.Information(ex, "Failed while attempting to create odata model ({ModelName})", publishedModelResource.Name.DefaultCultureValue);
                throw;
            }
        }
    }
}
