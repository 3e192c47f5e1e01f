/*
 * Wraps the step that updates data supplier columns as a tree node with
 * AddPipelinesJobCode.UpdateDataSupplierColumns. It is the last child listed by
 * ConfigurePipelinesFromDataJobViewModel and keeps no reference to its job.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using ObmeDor.UI.Jobs;
using ObmeDor.UICore.JobViewModels;
using Pelvazo.Time.Formatting.TimeFormatter;

namespace ObmeDor.UI.Models.Jobs
{
    [ExcludeFromCodeCoverage]
    public class UpdateDataSupplierColumnsJobViewModel : JobViewModel
    {
        public UpdateDataSupplierColumnsJobViewModel(IUpdateDataSupplierColumnsJob job, ITimeFormatter timeFormatter)
            : base(job, timeFormatter)
        {
        }

        /// <inheritdoc />
        public override string Id
        {
            get { return GetType().ToString(); }
        }

        /// <inheritdoc />
        public override Enum Code
        {
            get { return AddPipelinesJobCode.UpdateDataSupplierColumns; }
        }
    }
}
