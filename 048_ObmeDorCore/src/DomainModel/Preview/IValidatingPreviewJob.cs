/*
 * Pairs a validation job with a preview job, and because both type parameters are covariant,
 * specific instances can be passed as IValidatingPreviewJob<IRuleSet, IPreviewJob>.
 */
using ObmeDor.Core.Jobs;
using ObmeDor.Core.DomainModel.Processing;
using ObmeDor.Core.DomainModel.Validation;

namespace ObmeDor.Core.DomainModel.Preview
{
    public interface IValidatingPreviewJob<out TRuleSet, out TJob> : IJob
        where TRuleSet : IRuleSet
        where TJob : IPreviewJob
    {
        IValidationJob<TRuleSet> ValidationJob { get; }
        TJob PreviewJob { get; }
    }
}
