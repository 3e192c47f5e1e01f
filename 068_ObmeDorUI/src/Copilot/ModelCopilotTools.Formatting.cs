using System;
using System.Collections.Generic;
using System.Linq;
using GarmeFen.Core.Cultures;
using Pelvazo.Collections;
using ObmeDor.Core.DomainModel.Validation;
using ObmeDor.UI.Processing;

namespace ObmeDor.UI.Copilot;

/// <summary>
/// The text the validation and process tools hand back to the model.
/// </summary>
public partial class ModelCopilotTools
{
    /// <summary>
    /// One line per result of the given severity, under a heading naming the severity and the count;
    /// null when the run gave none of that severity (the caller drops null groups).
    /// </summary>
    private string? FormatGroup(IReadOnlyCollection<IValidationResult> results, Severity severity)
    {
        var messages = results
            .Where(r => r.Severity == severity)
            .Select(r => "- " + _validationMessageProvider.GetMessage(r))
            .ToList();

        if (messages.Count == 0)
            return null;

        var heading = severity == Severity.Error ? "Errors" : "Warnings";
        return $"{heading} ({messages.Count}):" + Environment.NewLine + string.Join(Environment.NewLine, messages);
    }

    /// <summary>
    /// The failed task's reasons as the task lists show them, appended after "Processing failed.";
    /// empty when no reason is known.
    /// </summary>
    private string FormatFailureReasons(ModelProcessTask task)
    {
        var reasons = task.FailureReasons
            .Select(context => _taskFailureReasonProvider.GetFailureReason(context))
            .NotNull()
            .Select(reason => reason.GetMessage(CurrentCultures.CultureSet))
            .Where(message => !string.IsNullOrWhiteSpace(message))
            .Distinct()
            .ToList();

        return reasons.Count == 0
            ? string.Empty
            : " Reasons:" + Environment.NewLine + string.Join(Environment.NewLine, reasons.Select(r => "- " + r));
    }
}
