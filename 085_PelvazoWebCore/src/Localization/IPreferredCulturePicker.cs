/*
 * Picks the set of preferred cultures from profile options.
 */
using GarmeFen.Core.Cultures;
using GarmeFen.Core.Security;

namespace Pelvazo.Web.Core.Localization 
{
    public interface IPreferredCulturePicker
    {
        CultureSet PreferredCultures(IProfileOptions profileOptions);
    }
}
