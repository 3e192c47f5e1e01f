using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Resources;
using Pelvazo.Localization;

namespace GarmeFen.Core.Localization;

/// <summary>
/// Localized texts of enum values and culture-aware formatting. An enum marked [LocalizableEnum(typeof(XText))]
/// finds its value's text in XText's resources under "EnumName_Value" (its description under
/// "EnumName_Value_Desc"); a value with no text reads as its name.
/// </summary>
public static class LocalizationExtensions
{
    public static string GetLocalized(this Enum value, params object[] args)
    {
        var text = GetLocalizedInCulture(value, CultureInfo.CurrentUICulture);
        return args == null || args.Length == 0 ? text : string.Format(CultureInfo.CurrentCulture, text, args);
    }

    /// <summary>
    /// Every value of the enum type by name (Key) with its localized text (Value), in declaration order.
    /// </summary>
    public static System.Collections.Generic.IEnumerable<System.Collections.Generic.KeyValuePair<string, string>> GetLocalized(this Type enumType)
    {
        return Enum.GetNames(enumType).Select(name =>
            new System.Collections.Generic.KeyValuePair<string, string>(name, ((Enum)Enum.Parse(enumType, name)).GetLocalized()));
    }

    public static string GetLocalizedInCulture(this Enum value, CultureInfo culture)
    {
        return LookUp(value, string.Empty, culture) ?? value.ToString();
    }

    public static string GetLocalizedDescription(this Enum value)
    {
        return LookUp(value, "_Desc", CultureInfo.CurrentUICulture) ?? GetLocalized(value);
    }

    /// <summary>
    /// string.Format with the current (user's) culture.
    /// </summary>
    public static string FormatLocal(this string format, params object[] args)
    {
        return string.Format(CultureInfo.CurrentCulture, format, args ?? new object[] { null });
    }

    /// <summary>
    /// True when there is no string or its default culture value is empty.
    /// </summary>
    public static bool IsNullOrEmpty(this LocalizableString value)
    {
        return value == null || string.IsNullOrEmpty(value.DefaultCultureValue);
    }

    public static bool IsNotEmpty(this LocalizableString value) => !value.IsNullOrEmpty();

    /// <summary>
    /// Null when the text is empty, else the text itself.
    /// </summary>
    public static LocalizableString NullIfEmpty(this LocalizableString value) => value.IsNullOrEmpty() ? null : value;

    /// <summary>
    /// Null when the text is empty or reads as the given text (e.g. a placeholder caption).
    /// </summary>
    public static LocalizableString NullIfEmptyOrEquals(this LocalizableString value, string other) =>
        value.IsNullOrEmpty() || value.Value == other ? null : value;

    /// <summary>
    /// True when every culture's text of value is the same text in other.
    /// </summary>
    public static bool IsSubsetOf(this LocalizableString value, LocalizableString other) =>
        value == null || other != null && value.CultureStrings.All(c => other.GetValueForCulture(c.Culture) == c.Value);

    private static string LookUp(Enum value, string suffix, CultureInfo culture)
    {
        var enumType = value.GetType();
        var attribute = enumType.GetCustomAttribute<LocalizableEnumAttribute>();
        if (attribute == null)
        {
            return null;
        }
        var manager = attribute.ResourceType.GetProperty("ResourceManager", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Static)?.GetValue(null) as ResourceManager
                      ?? new ResourceManager(attribute.ResourceType);
        try
        {
            return manager.GetString(enumType.Name + "_" + value + suffix, culture);
        }
        catch (MissingManifestResourceException)
        {
            return null;
        }
    }
}
