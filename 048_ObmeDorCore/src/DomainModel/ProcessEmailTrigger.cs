/*
 * Lists when process emails are triggered; Never is the zero (default) value, and the attributes
 * mark the enum for JavaScript under ObmeDor.UI.Model and localize it through
 * ProcessEmailTriggerText.
 */
using Pelvazo.Attributes;
using Pelvazo.Localization;

namespace ObmeDor.Core.DomainModel;

[JavaScriptEnum("ObmeDor.UI.Model")]
[LocalizableEnum(typeof(ProcessEmailTriggerText))]
public enum ProcessEmailTrigger
{
    Never,
    Failure,
    Always
}
