/*
 * Three validation codes for an empty server, user name or password. Attributes link the enum to
 * localized text and to a JavaScript enum.
 */
using Pelvazo.Attributes;
using Pelvazo.Localization;

namespace ObmeDor.AnalyticEngine.AnalysisServices.Validation
{
    [LocalizableEnum(typeof(AnalysisServicesValidationCodeText))]
    [JavaScriptEnum("ObmeDor.AnalyticEngine.AnalysisServices.Validation")]
    public enum AnalysisServicesValidationCode
    {
        ServerIsEmpty,
        UserNameIsEmpty,
        PasswordIsEmpty
    }
}
