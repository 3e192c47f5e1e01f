/*
 * Wraps the data-source-specific configuration step for newly selected columns as a tree node
 * reporting ChangeColumnSelectionJobCode.ConfigureForDataSource. The job is only passed to the
 * base, and the Id, being the type name alone, is shared by all instances.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using ObmeDor.UI.Jobs;
using ObmeDor.UICore.JobViewModels;
using Pelvazo.Time.Formatting.TimeFormatter;

namespace ObmeDor.UI.Models.Jobs
{
    [ExcludeFromCodeCoverage]
    internal class DataSourceSpecificConfigurationForNewSelectedColumnsJobViewModel : JobViewModel
    {
        public DataSourceSpecificConfigurationForNewSelectedColumnsJobViewModel(IDataSourceSpecificConfigurationForNewSelectedColumnsJob job, ITimeFormatter timeFormatter)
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
            get { return ChangeColumnSelectionJobCode.ConfigureForDataSource; }
        }
    }
}
