/*
 * Represents the cube processing step in the job tree, optionally paired with a job that syncs
 * reporting calculations. The constructor places both jobs, or only the cube job when the Maybe is
 * empty, in one JobGroup inside an AggregateJobStateProvider, so the base group view model reports
 * their combined state. Code chooses one of four codes by storage engine and by whether the job
 * processes the cube or only publishes changes. Messages list the cube's own messages first, then
 * its exception if there is one.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GarmeFen.Core.Resources.DataSources;
using Pelvazo.Collections;
using Pelvazo.Localization;
using ObmeDor.Core.Cube;
using ObmeDor.Core.DomainModel.Pipelines.Jobs;
using ObmeDor.Core.DomainModel.Processing.Jobs;
using ObmeDor.Core.Jobs;
using ObmeDor.UI.Jobs;
using ObmeDor.UICore.JobViewModels;
using TimeFormatter = Pelvazo.Time.Formatting.TimeFormatter;

namespace ObmeDor.UI.Models.Jobs.Processing
{
    public class ProcessCubeJobViewModel : JobGroupViewModel
    {
        private readonly IProcessCubeJob processCubeJob;
        private readonly Maybe<ISyncReportingCalculationsJob> syncReportingCalculationsJob;
        private readonly TimeFormatter.ITimeFormatter _timeFormatter;

        /// <summary>
        /// Select maps a present sync job to a two-job array {cube, sync}. Or gives the single-job
        /// array when the sync job is absent.
        /// </summary>
        public ProcessCubeJobViewModel(IProcessCubeJob job, Maybe<ISyncReportingCalculationsJob> syncReportingCalculationsJob, TimeFormatter.ITimeFormatter timeFormatter)
            : base(new AggregateJobStateProvider(new ObmeDor.Core.Jobs.JobGroup(syncReportingCalculationsJob.Select(s => new ObmeDor.Core.Jobs.IJob[] { job, s }).Or(new ObmeDor.Core.Jobs.IJob[] { job }))), timeFormatter)
        {
            this.processCubeJob = job;
            this.syncReportingCalculationsJob = syncReportingCalculationsJob;
            _timeFormatter = timeFormatter;
        }

        public override string Id => this.GetType().ToString();

        public override Enum Code
        {
            get
            {
                // The Tabular engine gets the tabular codes, and any other engine gets the cube
                // codes.
                if (this.processCubeJob.StorageEngine == StorageEngine.Tabular)
                {
                    return this.processCubeJob.IsProcessingCube()
                        ? ProcessModelJobCode.ProcessTabularModel
                        : ProcessModelJobCode.PublishTabularModelChanges;
                }

                return this.processCubeJob.IsProcessingCube()
                    ? ProcessModelJobCode.ProcessCube
                    : ProcessModelJobCode.PublishCubeChanges;
            }
        }

        /// <summary>
        /// Yields zero or one child, built anew on each read.
        /// </summary>
        public override IEnumerable<IJobViewModelTreeNode> ChildJobs =>
            this.syncReportingCalculationsJob.Select(j => new DeployReportingCalculationsJobViewModel(j, _timeFormatter));

        public override IEnumerable<IJobMessageViewModelTreeNode> Messages
        {
            get
            {
                // Each message Id is this node's Id plus the message position, so the second
                // message's Id ends in "1".
                foreach (var viewModel in this.processCubeJob.CubeMessageProvider.Messages.Select((m, i) =>
                    new JobMessageViewModel(this.Id + i, new JobMessage(m.MessageType, m.Message))))
                {
                    yield return viewModel;
                }

                // The exception is placed after all cube messages.
                if (this.processCubeJob.Exception != null)
                {
                    yield return new JobExceptionViewModel(this.processCubeJob.Exception, this.Id);
                }
            }
        }

        /// <summary>
        /// Builds a group with the cube job first, followed by the sync job when it is present.
        /// </summary>
        private static AggregateJobStateProvider CreateJobStateProvider(
            IProcessCubeJob job,
            Maybe<ISyncReportingCalculationsJob> syncReportingCalculationsJob)
        {
            var jobs = new List<IJob>();
            jobs.Add(job);
            // Iterating the Maybe gives zero or one job.
            foreach (var cubeJob in syncReportingCalculationsJob)
            {
                jobs.Add(cubeJob);
            }

            return new AggregateJobStateProvider(new JobGroup(jobs.AsReadOnly()));
        }
    }
}
