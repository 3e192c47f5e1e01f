/*
 * Tests a configured data source's connection as an async job. A failed test is reported through
 * IsInError rather than by throwing. The status updater performs the test itself.
 * TestConnectionResults reads the data source's LastKnownConnectionStatus rather than keeping a
 * result of its own.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Serilog;

using Core = ObmeDor.Core;
using ObmeDor.Core.DomainModel.Processing.Jobs;
using Autofac.AttributeExtensions;
using Add = ObmeDor.Core.Jobs.JobExtensions;

namespace ObmeDor.UI.Jobs
{
    class TestDataSourceConnectionJob : Core.DomainModel.Processing.Jobs.AsyncJob, ITestDataSourceConnectionJob {
        private readonly Core.Source.IConfiguredDataSource _dataSource;
        private readonly Controllers.Helper.IUpdatesDataSourceConnectionStatus updatesDataSourceConnectionStatus;

        public TestDataSourceConnectionJob(Core.Source.IConfiguredDataSource dataSource, ObmeDor.UI.Controllers.Helper.IUpdatesDataSourceConnectionStatus updatesDataSourceConnectionStatus) {
            _dataSource = dataSource;
            this.updatesDataSourceConnectionStatus = updatesDataSourceConnectionStatus;
        }

        public override Core.Jobs.JobErrorBehavior ErrorBehavior => Core.Jobs.JobErrorBehavior.FailAndDontRunRemainingJobs;
        protected override async Task PerformActionAsync(Serilog.ILogger logger, CancellationToken cancellationToken) {
            // ConfigureAwait(false) avoids resuming on the captured context.
            var succeeded = await updatesDataSourceConnectionStatus.TestConnection(_dataSource, cancellationToken).ConfigureAwait(false);
            // A false result marks the job as in error without an exception.
            _isInError = !succeeded;
        }

        /// <summary>
        /// Stays false until PerformActionAsync has completed a test.
        /// </summary>
        private bool _isInError = false;
        protected override bool IsInError => _isInError;
        public Core.Source.CompositeTestConnectionResult TestConnectionResults {
            get {
                return ((Core.Source.IConfiguredDataSource)_dataSource).LastKnownConnectionStatus;
            }
        }
    }
}
