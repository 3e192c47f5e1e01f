namespace GarmeFen.Core.Localization;

/// <summary>
/// <see cref="LocalizationExtensions.IsNullOrEmpty(LocalizableString)"/> for callers that hold the interface (049's
/// LocalizedStringGenerator): the same rule, no string or an empty default culture value.
/// </summary>
public static class LocalizableStringInterfaceExtensions
{
    public static bool IsNullOrEmpty(this ILocalizableString value)
    {
        return value == null || string.IsNullOrEmpty(value.DefaultCultureValue);
    }
}
