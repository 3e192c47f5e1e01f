/*
 * Applies the content version found by the preceding check, reading it from the shared wrapper.
 * When the wrapper is null the job does nothing and adds no message. Otherwise it calls
 * UpdateModel with NoProcess, adds a warning or a success message depending on whether the
 * response is an error response, and logs the outcome. Exceptions are stored in Exception, which
 * drives IsInError, and the Continue error behavior lets the parent proceed.
 */
using System.Collections.Generic;
using System;
using System.Threading;
using System.Threading.Tasks;
using Serilog;
using ObmeDor.Core.DomainModel.Processing.Jobs;
using ObmeDor.Core.Jobs;
using ObmeDor.UI.Client.SolutionUpgrade;
using ObmeDor.UI.Controllers.SolutionUpgrade;
using ObmeDor.UI.ModelUpdate;
using ObmeDor.UI.Solution;
using ObmeDor.UICore.JobViewModels;
using Pelvazo.Utilities;

namespace ObmeDor.UI.Processing
{
    public class UpdateModelJob : AsyncJob
    {
        private IModelUpdater m_modelUpdater;
        private ReadOnlySolutionModelProperties m_properties;
        private ContentVersionIdWrapper m_contentVersionIdWrapper;
        private readonly List<JobMessage> _messages;

        public Exception Exception;

        public UpdateModelJob(IModelUpdater modelUpdater, ReadOnlySolutionModelProperties properties, ContentVersionIdWrapper contentVersionIdWrapper)
        {
            this.m_modelUpdater = modelUpdater;
            this.m_properties = properties;
            this.m_contentVersionIdWrapper = contentVersionIdWrapper;
            this._messages = new List<JobMessage>();
        }

        protected override bool IsInError => this.Exception != null;
        public IReadOnlyList<JobMessage> Messages => _messages;

        public override JobErrorBehavior ErrorBehavior => JobErrorBehavior.Continue;

        protected override async Task PerformActionAsync(ILogger logger, CancellationToken cancellationToken)
        {
            try
            {
                // Null covers both "already up to date" and a check that threw before assigning,
                // so in either case no update is attempted.
                if (this.m_contentVersionIdWrapper.ContentVersionId != null)
                {
                    this._messages.Add(new JobMessage(JobMessageType.Information, SolutionUpgradeText.UpdatingModel));

                    ISolutionUpgradeResponse solutionUpgradeResponse = await this.m_modelUpdater.UpdateModel(
                        this.m_properties.ModelProperties,
                        this.m_contentVersionIdWrapper.ContentVersionId,
                        PostUpgradeProcedure.NoProcess,
                        logger);
                    // An error response yields only a Warning message and does not set Exception,
                    // so IsInError stays false after a failed update.
                    if (solutionUpgradeResponse is SolutionUpgradeErrorResponse)
                        this._messages.Add(new JobMessage(JobMessageType.Warning, SolutionUpgradeText.UpdateFailed));
                    else
                        this._messages.Add(new JobMessage(JobMessageType.Information, SolutionUpgradeText.UpdateSuccessful));

                    // This second test only chooses the log entry; returning here skips the
                    // success log.
                    if (solutionUpgradeResponse is SolutionUpgradeErrorResponse)
                    {
                        logger.Warning($"Model update failed");
                        return;
                    }

                    logger.Information($"Model update succeeded");
                }
            }
            catch (Exception ex)
            {
                // When UpdateModel throws, the UpdatingModel message has already been added and no
                // failure message follows it.
                this.Exception = ex;
                return;
            }
        }
    }
}
