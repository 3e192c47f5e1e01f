/*
 * Holds culture names and code copied from a CultureInfo; the parameterless constructor leaves
 * them null.
 */
using System.Globalization;
using Pelvazo.Attributes;

namespace Pelvazo.Web.Core.Controllers;

[UsedInTypeScript]
public class CultureModel
{
    public CultureModel() { }

    public CultureModel(CultureInfo cultureInfo)
    {
        EnglishName = cultureInfo.EnglishName;
        NativeName = cultureInfo.NativeName;
        // Code is the culture name, such as "en-US".
        Code = cultureInfo.Name;
    }

    public string? NativeName { get; set; }
    public string? EnglishName { get; set; }
    public string? Code { get; set; }
}
