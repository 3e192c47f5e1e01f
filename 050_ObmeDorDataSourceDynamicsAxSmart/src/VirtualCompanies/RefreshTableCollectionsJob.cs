/*
 * When run, this job asks the cache invalidator to drop the cached "TableCollections" tables for
 * one configured data source. The source and the invalidator come from the constructor, so every
 * run of an instance targets the same data source.
 */
using Serilog;
using System.Threading;
using ObmeDor.Core.DomainModel.Processing.Jobs;
using ObmeDor.Core.Exceptions;
using ObmeDor.Core.Jobs;
using ObmeDor.Core.Source;

namespace ObmeDor.DataSource.DynamicsAx.Smart.VirtualCompanies
{
    public class RefreshTableCollectionsJob : Job
    {
        private readonly IConfiguredDataSource dataSource;
        private readonly ICacheInvalidator cacheInvalidator;

        public RefreshTableCollectionsJob(IConfiguredDataSource dataSource, ICacheInvalidator cacheInvalidator)
        {
            this.dataSource = dataSource;
            this.cacheInvalidator = cacheInvalidator;
        }

        /// <summary>
        /// Set to Fail, while RefreshVirtualCompaniesJob, which lists this job as its first child,
        /// declares Continue for itself.
        /// </summary>
        public override JobErrorBehavior ErrorBehavior => JobErrorBehavior.Fail;

        protected override void PerformAction(ILogger logger, CancellationToken cancellationToken)
        {
            this.cacheInvalidator.InvalidateTables(this.dataSource, "TableCollections");
        }

        protected override bool IsInError => DataSourceException != null;

        private DataSourceException DataSourceException { get; set; }
    }
}
