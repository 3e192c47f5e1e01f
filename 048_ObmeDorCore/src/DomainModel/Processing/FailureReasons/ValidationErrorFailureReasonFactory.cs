/*
 * Creates validation failure reasons, handing each one the enum localizer this factory was
 * constructed with so error codes can be localized; registered as one shared instance under the
 * generic factory interface.
 */
using Autofac.AttributeExtensions;
using ObmeDor.Core.DomainModel.Processing.FailureReasons;
using GarmeFen.Core.Localization;

namespace ObmeDor.Core.DomainModel.Processing.FailureReasons;

[SingleInstance(As = [typeof(IModellerTaskFailureReasonFactory<ValidationErrorFailureContext>)])]
public class ValidationErrorFailureReasonFactory : IModellerTaskFailureReasonFactory<ValidationErrorFailureContext>
{
    private IEnumLocalizer _enumLocalizer;

    public ValidationErrorFailureReasonFactory(IEnumLocalizer enumLocalizer)
    {
        _enumLocalizer = enumLocalizer;
    }

    public IModellerTaskFailureReason Create(ValidationErrorFailureContext context)
    {
        return new ValidationErrorFailureReason(context, _enumLocalizer);
    }
}
