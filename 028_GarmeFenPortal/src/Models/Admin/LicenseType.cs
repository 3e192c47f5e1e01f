/*
 * Two license kinds, tagged TypeScriptEnum; Default is value 0, so an unset LicenseType reads as
 * Default.
 */
using Pelvazo.Attributes;

namespace GarmeFen.Portal.Models.Admin
{
    [TypeScriptEnum("Pelvazo")]
    public enum LicenseType
    {
        Default,

        Custom
    }
}
