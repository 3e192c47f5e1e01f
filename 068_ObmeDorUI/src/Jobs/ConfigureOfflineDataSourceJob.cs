/*
 * A one-step job that marks the given configured data source as offline by setting its IsOffline
 * flag; it uses neither the logger nor the cancellation token.
 */
namespace ObmeDor.UI.Jobs
{
    #region Using Directives

    using System.Threading;

    using Serilog;

    using ObmeDor.Core.DomainModel.Processing.Jobs;
    using ObmeDor.Core.Jobs;
    using ObmeDor.Core.Source;

    #endregion

    public class ConfigureOfflineDataSourceJob : Job
    {
        private readonly IConfiguredDataSource dataSource;

        public ConfigureOfflineDataSourceJob(IConfiguredDataSource dataSource)
        {
            this.dataSource = dataSource;
        }

        public override JobErrorBehavior ErrorBehavior => JobErrorBehavior.TerminateAndBubbleException;

        protected override void PerformAction(ILogger logger, CancellationToken cancellationToken)
        {
            dataSource.IsOffline = true;
        }
    }
}
