/*
 * Composes a localized validation failure report: a header that names the pipeline when one is
 * set, then one line per error that can be localized. Each error's type and value names become an
 * enum value, which the enum localizer turns into a template formatted with the error's arguments.
 * Errors that cannot be resolved or formatted are dropped instead of failing the whole message.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using GarmeFen.Core.BackgroundTasks;
using GarmeFen.Core.Cultures;
using GarmeFen.Core.Localization;
using Pelvazo.Collections;
using Pelvazo.Text;

namespace ObmeDor.Core.DomainModel.Processing.FailureReasons;

public class ValidationErrorFailureReason : IModellerTaskFailureReason
{
    private ValidationErrorFailureContext _context;
    private IEnumLocalizer _enumLocalizer;

    public ValidationErrorFailureReason(ValidationErrorFailureContext context, IEnumLocalizer enumLocalizer)
    {
        _context = context;
        _enumLocalizer = enumLocalizer;
    }

    public TaskFailureReasonCategory  CategoryCode   => TaskFailureReasonCategory.Model;
    public string                     HelpCode      => "ModelProcessValidationError";
    
    public string GetMessage(CultureSet cultures)
    {
        var builder = new StringBuilder();

        // A null pipeline name selects the header template that has no placeholder.
        if (_context.PipelineName != null)
        {
            string messageTemplate = FailureReasonText.ResourceManager.GetString("ValidationError_HasPipeline", cultures.Content);
            builder.AppendFormat(cultures.Formatting, messageTemplate, _context.PipelineName);
        }
        else
        {
            builder.Append(FailureReasonText.ResourceManager.GetString("ValidationError_DoesNotHavePipeline", cultures.Content));
        }

        var messages = GetMessagesForErrors(cultures).ToList();

        // With no localizable errors only the header is returned, with no trailing newline.
        if (messages.Any())
        {
            builder.AppendLine();
            string messagesText = messages.Join(Environment.NewLine);
            builder.Append(messagesText);
        }

        return builder.ToString();
    }

    private IEnumerable<string> GetMessagesForErrors(CultureSet cultures)
    {
        // Each error yields zero or one message, so SelectMany flattens away the errors that
        // produced none.
        return _context.Errors.SelectMany(e => GetMessageForError(e, cultures));
    }

    private Maybe<string> GetMessageForError(ValidationErrorDetails errorDetails, CultureSet cultures)
    {
        return GetValidationCode(errorDetails).SelectMaybe(c => GetLocalizedMessage(c, errorDetails.MessageArguments, cultures));
    }

    private static Maybe<Enum> GetValidationCode(ValidationErrorDetails errorDetails)
    {
        // Type.GetType returns null rather than throwing for an unknown name; the value name must
        // be a defined member before Enum.Parse runs.
        return Type.GetType(errorDetails.CodeType, throwOnError: false)
                   .Maybe()
                   .Where(t => Enum.IsDefined(t, errorDetails.CodeValue))
                   .Select(t => (Enum)Enum.Parse(t, errorDetails.CodeValue));
    }

    private Maybe<string> GetLocalizedMessage(Enum code, IReadOnlyList<object> errorMessageArguments, CultureSet cultureProvider)
    {
        try
        {   
            string messageFormat = _enumLocalizer.GetLocalized(code, cultureProvider.Content);
            return string.Format(cultureProvider.Formatting, messageFormat, errorMessageArguments.ToArray()).Maybe();
        }
        catch (FormatException)
        {
            return Maybe.None<string>();
        }
    }
}
