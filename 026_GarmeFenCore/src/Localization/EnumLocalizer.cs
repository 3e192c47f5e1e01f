/*
 * Turns an enum value into text for a given culture by delegating to GetLocalizedInCulture,
 * registered once as IEnumLocalizer.
 */
using Autofac.AttributeExtensions;
using System;
using System.Globalization;

namespace GarmeFen.Core.Localization
{
    [SingleInstance(As = new[] { typeof(IEnumLocalizer) })]
    public class EnumLocalizer : IEnumLocalizer
    {
        public string GetLocalized(Enum enumToLocalize, CultureInfo culture)
        {
            return enumToLocalize.GetLocalizedInCulture(culture);
        }
    }
}
