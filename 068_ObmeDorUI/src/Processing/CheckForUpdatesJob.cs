/*
 * Asks the model updater whether a newer content version exists for the solution and stores the
 * answer in a wrapper that the update job reads afterwards. A null answer means nothing to update.
 * Either outcome adds one information message. An exception is caught and kept in Exception rather
 * than thrown, so IsInError reports it while the Continue error behavior lets the parent go on.
 */
using System.Collections.Generic;
using System;
using System.Threading;
using System.Threading.Tasks;
using Serilog;
using ObmeDor.Core.DomainModel.Processing.Jobs;
using ObmeDor.Core.Jobs;
using ObmeDor.UI.Client.SolutionUpgrade;
using ObmeDor.UI.ModelUpdate;
using ObmeDor.UICore.JobViewModels;
using Pelvazo.Utilities;

namespace ObmeDor.UI.Processing
{
    public class CheckForUpdatesJob : AsyncJob
    {
        private IModelUpdater m_modelUpdater;
        private ReadOnlySolutionModelProperties m_properties;
        private ContentVersionIdWrapper m_contentVersionIdWrapper;
        private readonly List<JobMessage> _messages;

        public Exception Exception;

        public CheckForUpdatesJob(IModelUpdater modelUpdater, ReadOnlySolutionModelProperties properties, ContentVersionIdWrapper contentVersionIdWrapper)
        {
            this.m_modelUpdater = modelUpdater;
            this.m_properties = properties;
            this.m_contentVersionIdWrapper = contentVersionIdWrapper;
            this._messages = new List<JobMessage>();
        }

        /// <summary>
        /// The error state comes only from the captured exception; the messages never affect it.
        /// </summary>
        protected override bool IsInError => this.Exception != null;
        public IReadOnlyList<JobMessage> Messages => _messages;

        public override JobErrorBehavior ErrorBehavior => JobErrorBehavior.Continue;

        protected override async Task PerformActionAsync(ILogger logger, CancellationToken cancellationToken)
        {
            try
            {
                // The wrapper is the same instance UpdateModelJob reads, so this assignment
                // decides whether that job does any work. If CheckForUpdates throws, the
                // assignment never happens and the wrapper keeps its prior value, which is null
                // when created by SolutionUpgradeJob.
                this.m_contentVersionIdWrapper.ContentVersionId = await this.m_modelUpdater.CheckForUpdates(this.m_properties, logger);
                if (this.m_contentVersionIdWrapper.ContentVersionId == null)
                    this._messages.Add(new JobMessage(JobMessageType.Information, SolutionUpgradeText.AlreadyUpdated));
                else
                    this._messages.Add(new JobMessage(JobMessageType.Information, SolutionUpgradeText.UpdatesFound));
            }
            catch (Exception ex)
            {
                // No message is added on failure, so Messages stays empty when the check throws.
                this.Exception = ex;
                return;
            }
        }
    }
}
