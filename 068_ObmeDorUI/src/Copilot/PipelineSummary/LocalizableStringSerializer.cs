/*
 * Turns an optional localizable string into plain text: the value of its first translation, or
 * "UNKNOWN" when there is no string.
 */
using System.Linq;

using ObmeDor.SerializationModel;

namespace ObmeDor.UI.Copilot.PipelineSummary;

public static class LocalizableStringSerializer
{
    public static string SerializedLocalizableString(SLocalizableString? localizableString) => localizableString is null ? "UNKNOWN" : localizableString.Translations.FirstOrDefault()!.Value;
}
