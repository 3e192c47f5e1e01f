using System;

namespace GarmeFen.Core.Localization;

/// <summary>
/// A translatable string with a default-culture value, per-culture strings, translation import, and
/// lookup by culture name.
/// </summary>
public interface ILocalizableString
{
    Guid Differentiator { get; }
    string DefaultCultureValue { get; }
    string Value { get; }
    CultureString[] CultureStrings { get; }
    void ImportTranslation(string cultureName, string value);
    string GetValueForCulture(string cultureName);
}
