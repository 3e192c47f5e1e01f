/*
 * Lays out the child nodes of the model publish job. With schema binding on, the order is:
 * pre-structure scripts (if any), warehouse cleanup, the base class's children, then
 * post-structure scripts (if any). With it off, cleanup comes first, then pre-structure scripts,
 * then the base children, and post-structure scripts are never shown. Both layouts end with role
 * publishing, then OData role publishing when OData is enabled, then relationship materialization
 * when warehouse reporting optimization is on.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ObmeDor.Core;
using ObmeDor.Core.DomainModel.Pipelines.Jobs;
using ObmeDor.UI.Jobs;
using ObmeDor.UICore.JobViewModels;
using Pelvazo.Time.Formatting.TimeFormatter;

namespace ObmeDor.UI.Models.Jobs
{
    public class PublishJobViewModel : ParallelAggregateJobViewModel
    {
        private readonly IPublishJob _job;
        private readonly IProcessScriptJobViewModelFactory _processScriptJobViewModelFactory;
        private readonly ITimeFormatter _timeFormatter;

        public override string Id
        {
            get { return GetType().ToString(); }
        }

        public override Enum Code
        {
            get { return ProcessModelJobCode.PublishModel; }
        }

        public override IEnumerable<IJobViewModelTreeNode> ChildJobs
        {
            get
            {
                // The switch is read again on each enumeration, so toggling it changes the tree on
                // the next read.
                if (ModellerCoreSwitch.SchemaBinding.Enabled)
                {
                    // A script group with no jobs is left out entirely rather than shown as an
                    // empty node.
                    if (_job.PreStructureScriptsJob.ProcessScriptJobs.Any())
                    {
                        yield return new PreStructureProcessScriptsJobViewModel(
                            _job.PreStructureScriptsJob, _timeFormatter, _processScriptJobViewModelFactory);
                    }

                    yield return new CleanupWarehouseJobViewModel(_job.CleanupWarehouseJob, _timeFormatter);

                    foreach (var j in base.ChildJobs)
                    {
                        yield return j;
                    }

                    if (_job.PostStructureScriptsJob.ProcessScriptJobs.Any())
                    {
                        yield return new PostStructureProcessScriptsJobViewModel(_job.PostStructureScriptsJob, _timeFormatter, _processScriptJobViewModelFactory);
                    }
                }
                else
                {
                    yield return new CleanupWarehouseJobViewModel(_job.CleanupWarehouseJob, _timeFormatter);

                    if (_job.PreStructureScriptsJob.ProcessScriptJobs.Any())
                    {
                        yield return new PreStructureProcessScriptsJobViewModel(
                            _job.PreStructureScriptsJob, _timeFormatter, _processScriptJobViewModelFactory);
                    }

                    foreach (var j in base.ChildJobs)
                    {
                        yield return j;
                    }
                }

                // These final steps are appended whatever the schema binding switch says.
                yield return new PublishModelRolesJobViewModel(_job.PublishModelRolesJob, _timeFormatter);

                if (_job.ODataEnabled)
                {
                    yield return new PublishOdataModelRolesJobViewModel(_job.PublishODataModelRolesJob, _timeFormatter);
                }

                if (_job.OptimizeForWarehouseReporting)
                {
                    // The materialize node takes this node's Id, the type name, as its id prefix.
                    yield return new MaterializePipelineRelationshipsJobViewModel(_job.MaterializeRelationshipsJob, _timeFormatter, Id);
                }
            }
        }

        /// <summary>
        /// Gives the base class one PublishPipelineJobViewModel per pipeline publish job, in no
        /// particular order.
        /// </summary>
        protected override IEnumerable<IJobViewModelTreeNode> UnorderedChildJobs
        {
            get { return _job.PublishPipelinesJob.PublishPipelineJobs.Select(ToPublishPipelineJobViewModel); }
        }

        private PublishPipelineJobViewModel ToPublishPipelineJobViewModel(IPublishPipelineJob publishPipelineJob)
        {
            return new PublishPipelineJobViewModel(publishPipelineJob, _timeFormatter);
        }
    }
}
