/*
 * Wraps a validation job and a preview job in one aggregate, ordered validation first. Any child
 * failure fails the aggregate.
 */
using System.Collections.Generic;
using Serilog;
using ObmeDor.Core.DomainModel.Processing;
using ObmeDor.Core.DomainModel.Processing.Jobs;
using ObmeDor.Core.DomainModel.Validation;
using ObmeDor.Core.Jobs;

namespace ObmeDor.Core.DomainModel.Preview;

public class ValidatingPreviewJob<TRuleSet, TJob> : AggregateJob, IValidatingPreviewJob<TRuleSet, TJob>
    where TRuleSet : IRuleSet
    where TJob : IPreviewJob
{
    public ValidatingPreviewJob(IValidationJob<TRuleSet> validationJob, TJob previewJob)
    {
        ValidationJob = validationJob;
        PreviewJob = previewJob;
    }

    public IValidationJob<TRuleSet> ValidationJob { get; }

    public TJob                    PreviewJob    { get; }

    public override JobErrorBehavior ErrorBehavior => JobErrorBehavior.Fail;
    
    /// <summary>
    /// The yield order puts ValidationJob before PreviewJob. Each enumeration yields the same two
    /// job instances.
    /// </summary>
    protected override IEnumerable<IJob> Children
    {
 get {
                yield return ValidationJob;
                yield return PreviewJob;
            }
    }
}
