/*
 * Presents the job that adds all truncated date columns as one node in the job tree, tagged with
 * the GenerateTruncatedDateColumns code. It keeps no job reference of its own and only hands the
 * job and time formatter to the base.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using ObmeDor.UI.Jobs;
using ObmeDor.UICore.JobViewModels;
using Pelvazo.Time.Formatting.TimeFormatter;

namespace ObmeDor.UI.Models.Jobs
{
    [ExcludeFromCodeCoverage]
    public class AddAllTruncatedDateColumnsJobViewModel : JobViewModel
    {
        public AddAllTruncatedDateColumnsJobViewModel(IAddAllTruncatedDateColumnsJob job, ITimeFormatter timeFormatter)
            : base(job, timeFormatter)
        {
        }

        /// <inheritdoc />
        public override string Id
        {
            // The Id is the namespace-qualified type name alone, so every instance of this class
            // has the same Id.
            get { return GetType().ToString(); }
        }

        /// <inheritdoc />
        public override Enum Code
        {
            get { return AddPipelinesJobCode.GenerateTruncatedDateColumns; }
        }
    }
}
