/*
 * Two query modes, Advanced (0) and Simple (1); because Advanced is 0, it is also the default
 * value of the type.
 */
using Pelvazo.Attributes;
using Pelvazo.Localization;
using ObmeDor.UI.Models.Step;

namespace ObmeDor.UI.Models.Step.Rest;

[LocalizableEnum(typeof(OpenAIQueryViewModelTypeText))]
[JavaScriptEnum("ObmeDor.UI.Pipeline.Rest")]
public enum OpenAIQueryViewModelType
{
    Advanced,
    Simple
}
