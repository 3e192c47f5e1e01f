/*
 * View model for the pipeline-reconfiguration step of a virtual-company refresh. It reports that
 * step's job code and a type-based id.
 */
using System;
using ObmeDor.Core.Jobs;
using ObmeDor.DataSource.DynamicsAx.Smart.VirtualCompanies;
using ObmeDor.UICore.JobViewModels;
using Pelvazo.Time.Formatting.TimeFormatter;

namespace ObmeDor.DataSource.DynamicsAx.Smart.Models
{
    public class ReconfigurePipelinesJobViewModel : JobViewModel
    {
        public ReconfigurePipelinesJobViewModel(ReconfigurePipelinesJob reconfigurePipelinesJob, ITimeFormatter timeFormatter)
            : base(reconfigurePipelinesJob, timeFormatter)
        {
        }

        public override Enum Code => RefreshVirtualCompaniesJobCode.ReconfigurePipelines;

        /// <summary>
        /// typeof(...).FullName stays the same in subclasses, unlike the GetType() ids used by the
        /// sibling view models.
        /// </summary>
        public override string Id => typeof(ReconfigurePipelinesJobViewModel).FullName;
    }
}
