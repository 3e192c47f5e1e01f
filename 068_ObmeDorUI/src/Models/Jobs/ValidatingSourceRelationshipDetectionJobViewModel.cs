/*
 * Adds only the SourceRelationshipDetection code to the shared validating relationship-detection
 * base, passing its three arguments through unchanged. ChangeColumnSelectionJobViewModel yields it
 * only when the new-columns step carries a source relationships job.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using ObmeDor.Core.Relational.Profiling;
using ObmeDor.UI.Jobs;
using ObmeDor.UICore;
using Pelvazo.Time.Formatting.TimeFormatter;

namespace ObmeDor.UI.Models.Jobs
{
    [ExcludeFromCodeCoverage]
    internal class ValidatingSourceRelationshipDetectionJobViewModel : ValidatingRelationshipDetectionJobViewModelBase<IRelationshipDetectionJob>
    {
        /// <inheritdoc />
        public ValidatingSourceRelationshipDetectionJobViewModel(IValidatingRelationshipDetectionJob<IRelationshipDetectionJob> job, ITimeFormatter timeFormatter,
                                                                 IValidationMessageProvider validationMessageProvider)
            : base(job, timeFormatter, validationMessageProvider)
        {
        }

        /// <inheritdoc />
        public override Enum Code
        {
            get { return AddPipelinesJobCode.SourceRelationshipDetection; }
        }
    }
}
