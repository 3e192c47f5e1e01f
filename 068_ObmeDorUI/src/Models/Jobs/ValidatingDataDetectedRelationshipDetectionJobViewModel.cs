/*
 * Adds only the DataRelationshipDetection code to the shared validating relationship-detection
 * base, which receives the job, time formatter and message provider unchanged. It is listed both
 * when configuring pipelines from data and when processing newly selected columns, in each case
 * only when the relationship job is not null.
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
    internal class ValidatingDataDetectedRelationshipDetectionJobViewModel : ValidatingRelationshipDetectionJobViewModelBase<IRelationshipDetectionJob>
    {
        /// <inheritdoc />
        public ValidatingDataDetectedRelationshipDetectionJobViewModel(IValidatingRelationshipDetectionJob<IRelationshipDetectionJob> job, ITimeFormatter timeFormatter,
                                                                       IValidationMessageProvider validationMessageProvider)
            : base(job, timeFormatter, validationMessageProvider)
        {
        }

        /// <inheritdoc />
        public override Enum Code
        {
            get { return AddPipelinesJobCode.DataRelationshipDetection; }
        }
    }
}
