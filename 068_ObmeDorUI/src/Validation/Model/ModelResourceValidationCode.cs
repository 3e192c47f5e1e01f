/*
 * Validation codes for model resource conflicts, with LocalizableEnum naming
 * ModelResourceValidationCodeText as the source of their text.
 */
using Pelvazo.Attributes;
using Pelvazo.Localization;

namespace ObmeDor.UI.Validation.Model
{
    [JavaScriptEnum("ObmeDor.UI.Validation.Model")]
    [LocalizableEnum(typeof(ModelResourceValidationCodeText))]
    public enum ModelResourceValidationCode
    {
        // Resource Conflict validation
        ModelIsInConflict,
        SubResourceIsInConflict
    }
}
