/*
 * Covariant in the rule set type, and exposes the validation results as Errors.
 */
using System.Collections.Generic;
using ObmeDor.Core.Jobs;
using ObmeDor.Core.DomainModel.Validation;

namespace ObmeDor.Core.DomainModel.Processing
{
    public interface IValidationJob<out T> : IJob
        where T : IRuleSet
    {
        IEnumerable<IValidationResult> Errors { get; }
    }
}
