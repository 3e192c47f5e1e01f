/*
 * Declares mapping a read-only list of validation results to task failure contexts.
 */
using System.Collections.Generic;
using GarmeFen.Core.BackgroundTasks;
using ObmeDor.Core.DomainModel.Validation;

namespace ObmeDor.Core.DomainModel.Processing
{
    public interface IValidationTaskFailureContextGenerator
    {
        IEnumerable<ITaskFailureContext> FailureReasons(IReadOnlyList<IValidationResult> errors);
    }
}
