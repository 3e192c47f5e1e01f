/*
 * Supported architectures with the same members and numbering as ProcessorArchitecture (X86 0, X64
 * 1).
 */
using Pelvazo.Attributes;
using Pelvazo.Localization;
using ObmeDor.UI.Localization;

namespace ObmeDor.UI.Models.DataSource
{
    [LocalizableEnum(typeof(DataSourceText))]
    [TypeScriptEnum("Pelvazo")]
    public enum SupportedProcessorArchitecture
    {
        X86,
        X64
    }
}
