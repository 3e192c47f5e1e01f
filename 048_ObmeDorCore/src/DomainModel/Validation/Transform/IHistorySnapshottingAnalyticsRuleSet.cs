/*
 * Yields history-snapshotting analytics rules from the validation context alone.
 */
using System.Collections.Generic;

namespace ObmeDor.Core.DomainModel.Validation.Transform
{
    public interface IHistorySnapshottingAnalyticsRuleSet
    {
        IEnumerable<IValidationRule> GetRules(IValidationContext validationContext);
    }
}
