/*
 * Codes for model wizard validation failures: cube server unreachable, warehouse unreachable, or
 * cube needing initialization.
 */
using Pelvazo.Attributes;
using Pelvazo.Localization;

namespace ObmeDor.UI.ModelWizard.Validation
{
    [LocalizableEnum(typeof(WizardValidationCodeText))]
    [JavaScriptEnum("ObmeDor.UI.ModelWizard.Validation")]
    public enum WizardValidationCode
    {
        UnableToConnectToCubeServer,
        UnableToConnectToWarehouse,
        CubeNeedsInitialization
    }
}
