/*
 * Compares the design model against what was last published and logs where they differ. It checks
 * the model server id first. It then checks, for each published data source, the data gateway id.
 * Differences are only logged: the method never throws on its own account and never marks the job
 * as in error, so it is informational despite failing on error.
 */
namespace ObmeDor.UI.Processing
{
    using Serilog;
    using System.Collections.Generic;
    using System.Linq;
    using System.Threading;
    using GarmeFen.Core.Resources;
    using ObmeDor.Core.DomainModel.Processing.Jobs;
    using ObmeDor.Core.Jobs;
    using ObmeDor.UI.Helper;
    using ObmeDor.UI.Resources;

    public class CheckPublishedModelForChangesJob : Job
    {
        private readonly IModelResource _modelResource;
        private readonly IPublishedModelResourceProvider _publishedModelResourceProvider;
        private readonly IInsecureResourceService _insecureResourceService;
        private readonly IPublishedModelSubResourcePropertiesProvider _publishedModelSubResourceProperties;

        public CheckPublishedModelForChangesJob(
            IModelResource modelResource,
            IPublishedModelResourceProvider publishedModelResourceProvider,
            IInsecureResourceService insecureResourceService,
            IPublishedModelSubResourcePropertiesProvider publishedModelSubResourceProperties)
        {
            _modelResource = modelResource;
            _publishedModelResourceProvider = publishedModelResourceProvider;
            _insecureResourceService = insecureResourceService;
            _publishedModelSubResourceProperties = publishedModelSubResourceProperties;
        }

        public override JobErrorBehavior ErrorBehavior => JobErrorBehavior.Fail;

        protected override void PerformAction(ILogger logger, CancellationToken cancellationToken)
        {
            // The server id comparison compares the values with != and nothing more. A mismatch
            // adds a log line and processing continues.
            var designServerId = _modelResource.ModelServerId;
            var publishedServerId = _publishedModelResourceProvider.GetPublishedModelResource().ModelServerId;
            if (designServerId != publishedServerId)
            {
                logger.Information("Model Server has changed since model was last published");
            }

            // The query is lazy, so resource reads and property lookups happen one data source at
            // a time inside the foreach below. A source whose published properties come back null
            // has no pair and is skipped silently.
            IEnumerable<(ResourceProperties DesignProperties, ResourceProperties PublishedProperties)> dataSourcePairs = GetPublishedDataSources()
                .Select(ds => (DesignProperties: ds.Properties, PublishedProperties: _insecureResourceService.GetResourceProperties(ds.SourceId)))
                .Where(pair => pair.PublishedProperties != null);

            foreach (var pair in dataSourcePairs)
            {
                // The two locals are reused here with the assignments crossed relative to their
                // names. Because the test is a plain inequality, swapping the sides would not
                // change the outcome.
                publishedServerId = ExtendedProperties(pair.DesignProperties).DataGatewayId;
                designServerId = ExtendedProperties(pair.PublishedProperties).DataGatewayId;
                if (designServerId != publishedServerId)
                {
                    logger.Information("Data Gateway for {DataSourceName} has changed since model was last published", pair.DesignProperties.Name.Value);
                }
            }
        }

        /// <summary>
        /// Each data source id is read as a full resource and cast to PublishedDataSourceResource.
        /// The Cast throws InvalidCastException if any resource is of another type, and this
        /// happens during enumeration in PerformAction.
        /// </summary>
        private IEnumerable<PublishedDataSourceResource> GetPublishedDataSources()
        {
            return _publishedModelSubResourceProperties.DataSources
                .Select(p => _insecureResourceService.GetResourceForRead(p.Id))
                .Cast<PublishedDataSourceResource>();
        }

        private static DataSourceResourceProperties ExtendedProperties(ResourceProperties props)
        {
            return props.ExtendedProperties.OfTypeOrDefault<DataSourceResourceProperties>();
        }
    }
}
