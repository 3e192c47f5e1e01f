/*
 * Returns the localized text of any enum value for a given culture.
 */
using System;
using System.Globalization;

namespace GarmeFen.Core.Localization;

public interface IEnumLocalizer
{
    string GetLocalized(Enum enumToLocalize, CultureInfo culture);
}
