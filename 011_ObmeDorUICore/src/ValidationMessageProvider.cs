using System.Globalization;
using System.Linq;
using GarmeFen.Core.Localization;
using ObmeDor.Core.DomainModel.Validation;
using Pelvazo.Text;

namespace ObmeDor.UICore;

/// <summary>
/// Display text of a validation result for the job trees: its message code's text in the user's culture, filled
/// with its arguments (as 048's ValidationLogPropertiesBuilder does for the log in the invariant culture).
/// No file held an implementation; the job view models and their callers do <c>new ValidationMessageProvider()</c>.
/// </summary>
public class ValidationMessageProvider : IValidationMessageProvider
{
    public string GetMessage(IValidationResult validationResult)
    {
        return validationResult.MessageCode.GetLocalizedInCulture(CultureInfo.CurrentUICulture)
            .FormatWithSafe(validationResult.MessageArguments.ToArray());
    }
}
