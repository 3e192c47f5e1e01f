/*
 * Sorts validation errors into failure contexts. Errors with a recognised message code each get a
 * dedicated context. All other errors are grouped by their pipeline into one generic context per
 * pipeline. The result lists the generic contexts first, then the dedicated ones, with duplicates
 * removed.
 */
using System.Collections.Generic;
using System.Linq;
using Autofac.AttributeExtensions;
using GarmeFen.Core.BackgroundTasks;
using ObmeDor.Core.DomainModel.Processing.FailureReasons;
using ObmeDor.Core.DomainModel.Validation;
using ObmeDor.Core.DomainModel.Validation.DataGateway;
using Pelvazo.Serialization;

namespace ObmeDor.Core.DomainModel.Processing;

/// <summary>
/// This class takes an IValidationResult and convert it to a context that the UI can display. The two classes exist to decouple domain
/// and UI.
/// </summary>
[SingleInstance(As = new[] { typeof(IValidationTaskFailureContextGenerator) })]
public class ValidationTaskFailureContextGenerator : IValidationTaskFailureContextGenerator
{
    public IEnumerable<ITaskFailureContext> FailureReasons(IReadOnlyList<IValidationResult> errors)
    {
        // Each error's specific context is computed once and kept alongside the error, so the same
        // result can be excluded below.
        var specificErrorsContexts = errors.Select(e => (result: e, context: GetSpecificContextForError(e)))
                                           .Where(e => e.context != null)
                                           .ToList();
        // Except also drops repeated errors, and errors without a pipeline share one group with a
        // null name; e.g. one Error-coded result plus two different results from pipeline Sales
        // give one unexpected-exception context and one Sales context with two details.
        var validationErrorContexts = errors.Except(specificErrorsContexts.Select(e => e.result))
                                            .GroupBy(e => e.ValidationContext.Pipeline?.Name.Display.DefaultCultureValue)
                                            .Select(group => new ValidationErrorFailureContext(group.Key,
                                                                                               group.Select(GetErrorDetails).ToList()));

        // Dedicated contexts from repeated errors collapse only when the context objects compare
        // equal.
        return validationErrorContexts.Concat(specificErrorsContexts.Select(e => e.context)).Distinct();
    }

    private static ITaskFailureContext? GetSpecificContextForError(IValidationResult error)
    {
        switch (error.MessageCode)
        {
            case ValidationCode.Error:
                return new UnexpectedExceptionFailureReasonContext();
            case DataGatewayValidationCode.DataGatewayNotConnected:
                // The first message argument, as text, is passed in, or null when there are no
                // arguments.
                return new NoGatewayConnectionFailureContext(error.MessageArguments.FirstOrDefault()?.ToString(), null);
            case ValidationCode.WarehouseStorageProcessLimitExceeded:
                return new BreachingProcessesLimitHasReachedContext(error.MessageArguments.FirstOrDefault()?.ToString());
            default:
                return null;
        }
    }

    private static ValidationErrorDetails GetErrorDetails(IValidationResult error)
    {
        return new ValidationErrorDetails(error.Code.ToString(), error.Code.GetType().SerializationSafeTypeName(),
                                          error.MessageArguments.Select(a => a.ToString()!).ToList());
    }
}
