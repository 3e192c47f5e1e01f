/*
 * Contract for a column-selection change, split into updating the selection, processing newly
 * selected columns and validating warehouse usage. The first two may be null; the validation job
 * is not marked as nullable.
 */
using JetBrains.Annotations;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Processing;
using ObmeDor.Core.DomainModel.Validation.Model;
using ObmeDor.Core.Jobs;

namespace ObmeDor.UI.Jobs
{
    public interface IChangeColumnSelectionJob : IJob
    {
        IUpdateColumnSelectionJob UpdateColumnSelectionJob { [CanBeNull] get; }
        
        IProcessNewSelectedColumnsJob ProcessNewSelectedColumnsJob { [CanBeNull] get; }
        
        IValidationJob<IWarehouseUsageRuleSet> ValidationJob { get; }
    }
}
