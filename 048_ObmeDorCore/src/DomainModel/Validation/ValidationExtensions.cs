/*
 * Narrows a parallel query of validation results to those with Error severity, keeping it parallel
 * and lazy.
 */
using System.Linq;

namespace ObmeDor.Core.DomainModel.Validation
{
    public static class ValidationExtensions
    {
        public static ParallelQuery<IValidationResult> Errors(this ParallelQuery<IValidationResult> validationResults)
        {
            return validationResults.Where(r => r.Severity == Severity.Error);
        }
    }
}
