/*
 * Adds only the DateRelationshipDetection code to the shared validating relationship-detection
 * base, passing the job, formatter and message provider through. Both
 * ConfigurePipelinesFromDataJobViewModel and ChangeColumnSelectionJobViewModel list it right after
 * their truncated date column node.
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
    internal class ValidatingDateRelationshipDetectionJobViewModel : ValidatingRelationshipDetectionJobViewModelBase<IRelationshipDetectionJob>
    {
        /// <inheritdoc />
        public ValidatingDateRelationshipDetectionJobViewModel(IValidatingRelationshipDetectionJob<IRelationshipDetectionJob> job, ITimeFormatter timeFormatter,
                                                               IValidationMessageProvider validationMessageProvider)
            : base(job, timeFormatter, validationMessageProvider)
        {
        }

        /// <inheritdoc />
        public override Enum Code
        {
            get { return AddPipelinesJobCode.DateRelationshipDetection; }
        }
    }
}
