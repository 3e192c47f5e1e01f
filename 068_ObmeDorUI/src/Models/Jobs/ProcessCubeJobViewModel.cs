/*
 * Presents a cube-processing job as a group node whose only possible child is an optional
 * reporting-calculations sync job. Code picks one of four job codes from the storage engine and
 * from whether the whole cube is being processed. Messages first replays the cube message
 * provider's messages and then adds the job's exception, if any. CreateJobStateProvider puts the
 * cube job and the optional sync job into one JobGroup so that their states are aggregated
 * together.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GarmeFen.Core;
using GarmeFen.Core.Resources.DataSources;
using Pelvazo.Collections;
using ObmeDor.Core.Cube;
using ObmeDor.Core.DomainModel.Pipelines.Jobs;
using ObmeDor.Core.Jobs;
using ObmeDor.UI.Jobs;
using ObmeDor.UICore.JobViewModels;
using ITimeFormatter = Pelvazo.Time.Formatting.TimeFormatter.ITimeFormatter;

namespace ObmeDor.UI.Models.Jobs
{
    public class ProcessCubeJobViewModel : JobGroupViewModel
    {
        private IProcessCubeJob _processCubeJob;
        private Maybe<ISyncReportingCalculationsJob> _syncReportingCalculationsJob;
        private IHelpUrlGenerator _helpUrlGenerator;
        private readonly ITimeFormatter _timeFormatter;

        public override string Id => GetType().ToString();

        public override Enum Code
        {
            get
            {
                // Tabular models get tabular codes and any other engine gets multidimensional
                // ones. For example, Tabular processing a part yields ProcessTableOrPartition,
                // while a non-tabular engine processing the whole cube yields ProcessMultiDCube.
                if(_processCubeJob.StorageEngine == StorageEngine.Tabular)
                {
                    return _processCubeJob.IsProcessingCube()
                        ? ProcessModelJobCode.ProcessTabularModel
                        : ProcessModelJobCode.ProcessTableOrPartition;
                }

                return _processCubeJob.IsProcessingCube()
                    ? ProcessModelJobCode.ProcessMultiDCube
                    : ProcessModelJobCode.ProcessMeasureGroupOrPartition;
            }
        }

        /// <summary>
        /// The Maybe gives one child when a sync job is present and none otherwise, and a new child
        /// view model is built on each read.
        /// </summary>
        public override IEnumerable<IJobViewModelTreeNode> ChildJobs =>
            _syncReportingCalculationsJob.Select(j => new DeployReportingCalculationsJobViewModel(j, _timeFormatter, _helpUrlGenerator));

        public override IEnumerable<IJobMessageViewModelTreeNode> Messages
        {
            get
            {
                // Keys are made from Id plus the message's position. For example, the second
                // provider message gets Id + "1", so a key stays stable only while the message
                // order stays the same.
                var messages =
                    _processCubeJob.CubeMessageProvider.Messages.Select((m, i) =>
                        new JobMessageViewModel(Id + i, new JobMessage(m.MessageType, m.Message)));

                foreach(var jobMessageViewModel in messages)
                {
                    yield return jobMessageViewModel;
                }

                if(_processCubeJob.Exception != null)
                {
                    yield return new JobExceptionViewModel(_processCubeJob.Exception, Id);
                }
            }
        }

        /// <summary>
        /// The group lists the cube job first, followed by the sync job when one is present.
        /// </summary>
        private static AggregateJobStateProvider CreateJobStateProvider(
            IProcessCubeJob job, Maybe<ISyncReportingCalculationsJob> syncReportingCalculationsJob) =>
            new AggregateJobStateProvider(new JobGroup(new IJob[] { job }.Concat(syncReportingCalculationsJob).ToList()));
    }
}
