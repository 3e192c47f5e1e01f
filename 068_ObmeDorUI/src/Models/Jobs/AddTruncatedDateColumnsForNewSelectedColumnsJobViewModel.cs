/*
 * Wraps the job that adds truncated date columns for newly selected columns as a tree node. It
 * reports GenerateTruncatedDateColumns, the same code AddAllTruncatedDateColumnsJobViewModel
 * reports. Its Id is the type name alone, so all instances share it.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using ObmeDor.Core.Relational;
using ObmeDor.UI.Jobs;
using ObmeDor.UICore.JobViewModels;
using Pelvazo.Time.Formatting.TimeFormatter;

namespace ObmeDor.UI.Models.Jobs
{
    [ExcludeFromCodeCoverage]
    internal class AddTruncatedDateColumnsForNewSelectedColumnsJobViewModel : JobViewModel
    {
        public AddTruncatedDateColumnsForNewSelectedColumnsJobViewModel(IAddTruncatedDateColumnsForNewSelectedColumnsJob job, ITimeFormatter timeFormatter)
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
            get { return AddPipelinesJobCode.GenerateTruncatedDateColumns; }
        }
    }
}
