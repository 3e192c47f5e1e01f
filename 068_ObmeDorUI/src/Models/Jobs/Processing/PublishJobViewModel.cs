/*
 * Presents the model publish job as an ordered list of child nodes around the per-pipeline publish
 * nodes. UnorderedChildJobs provides the base class with one node per pipeline publish job, and
 * base.ChildJobs is spliced into a fixed sequence. ModellerCoreSwitch.SchemaBinding.Enabled
 * decides three things: whether pre-structure scripts come before or after warehouse cleanup,
 * whether post-structure scripts appear, and whether the roles node gets the restrict job. The
 * OData and warehouse-reporting flags on the publish job add optional trailing nodes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ObmeDor.Core;
using ObmeDor.Core.DomainModel.Processing.Scripts;
using ObmeDor.Core.DomainModel.Validation;
using ObmeDor.UI.Jobs;
using ObmeDor.UICore.JobViewModels;
using Pelvazo.Time.Formatting.TimeFormatter;

namespace ObmeDor.UI.Models.Jobs.Processing
{
    public class PublishJobViewModel : ParallelAggregateJobViewModel
    {
        private Core.DomainModel.Pipelines.Jobs.IPublishJob _publishJob;
        private IProcessScriptJobViewModelFactory _processScriptJobViewModelFactory;

        private readonly ITimeFormatter _timeFormatter;

        public PublishJobViewModel(Core.DomainModel.Pipelines.Jobs.IPublishJob job, ITimeFormatter timeFormatter, IProcessScriptJobViewModelFactory processScriptJobViewModelFactory)
            : base(job, timeFormatter)
        {
            _timeFormatter = timeFormatter;
            _publishJob = job;
            _processScriptJobViewModelFactory = processScriptJobViewModelFactory;
        }

        public override string Id => GetType().ToString();

        public override Enum Code => ProcessModelJobCode.PublishModel;

        public override IEnumerable<IJobViewModelTreeNode> ChildJobs
        {
            get
            {
                // With schema binding on, the order is pre-structure scripts, cleanup, pipeline
                // nodes, then post-structure scripts.
                if (ModellerCoreSwitch.SchemaBinding.Enabled)
                {
                    // Script nodes appear only when their job group holds at least one script job.
                    if (_publishJob.PreStructureScriptsJob.ProcessScriptJobs.Any())
                        yield return new PreStructureProcessScriptsJobViewModel(_publishJob.PreStructureScriptsJob, _timeFormatter, _processScriptJobViewModelFactory);

                    yield return new CleanupWarehouseJobViewModel(_publishJob.CleanupWarehouseJob, _publishJob.InitializeWarehouseTimestampJob, _timeFormatter);

                    foreach (var child in base.ChildJobs)
                        yield return child;

                    if (_publishJob.PostStructureScriptsJob.ProcessScriptJobs.Any())
                        yield return new PostStructureProcessScriptsJobViewModel(_publishJob.PostStructureScriptsJob, _timeFormatter, _processScriptJobViewModelFactory);
                }
                else
                {
                    // With schema binding off, cleanup comes first, pre-structure scripts follow
                    // it, and no post-structure node is shown.
                    yield return new CleanupWarehouseJobViewModel(_publishJob.CleanupWarehouseJob, _publishJob.InitializeWarehouseTimestampJob, _timeFormatter);

                    if (_publishJob.PreStructureScriptsJob.ProcessScriptJobs.Any())
                        yield return new PreStructureProcessScriptsJobViewModel(_publishJob.PreStructureScriptsJob, _timeFormatter, _processScriptJobViewModelFactory);

                    foreach (var child in base.ChildJobs)
                        yield return child;
                }

                // The switch is read again here, so the roles node gets the restrict job only
                // under schema binding and null otherwise.
                if (ModellerCoreSwitch.SchemaBinding.Enabled)
                {
                    yield return new PublishModelRolesJobViewModel(_publishJob.PublishModelRolesJob, _publishJob.RestrictModelRolesJob, _timeFormatter);
                }
                else
                {
                    yield return new PublishModelRolesJobViewModel(_publishJob.PublishModelRolesJob, null, _timeFormatter);
                }

                // The OData roles node bundles four OData jobs and appears only when OData is
                // enabled.
                if (_publishJob.ODataEnabled)
                {
                    yield return new PublishODataModelRolesJobViewModel(_publishJob.RestrictODataSqlUserJob, _publishJob.PublishODataSqlUserJob, _publishJob.PublishODataModelRolesJob, _publishJob.PublishODataSchemaJob, _timeFormatter);
                }

                // Relationship materialization appears only when warehouse reporting optimization
                // is on, and then it is the last child.
                if (_publishJob.OptimizeForWarehouseReporting)
                {
                    yield return new MaterializePipelineRelationshipsJobViewModel(_publishJob.MaterializeRelationshipsJob, _timeFormatter, Id);
                }
            }
        }

        /// <summary>
        /// Yields one publish-pipeline node per pipeline publish job, rebuilt on each enumeration.
        /// </summary>
        protected override IEnumerable<IJobViewModelTreeNode> UnorderedChildJobs =>
            _publishJob.PublishPipelinesJob.PublishPipelineJobs.Select(ToPublishPipelineJobViewModel);

        PublishPipelineJobViewModel ToPublishPipelineJobViewModel(Core.DomainModel.Pipelines.Jobs.IPublishPipelineJob publishPipelineJob)
        {
            return new PublishPipelineJobViewModel(publishPipelineJob, _timeFormatter);
        }
    }
}
