/*
 * A localized exception for a copilot request made without a modeller resource, using the same
 * localized text for both message arguments.
 */
using Pelvazo.Exceptions;
using ObmeDor.UI.Localization;

namespace ObmeDor.UI.Controllers;

public class ModellerResourceNotOpenException : LocalizedException
{
    public ModellerResourceNotOpenException()
        : base(
            $"Modeller copilot requires a modeller resource",
            ModellerText.CopilotModellerResourceNotOpenError,
            ModellerText.CopilotModellerResourceNotOpenError)
    {
    }
}
