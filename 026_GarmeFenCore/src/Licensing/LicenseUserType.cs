/*
 * Four license user types, Excluded to Partner, linked to LicenseUserTypeText for localization.
 */
using Pelvazo.Attributes;
using GarmeFen.Licensing;
using Pelvazo.Localization;

namespace GarmeFen.Core.Licensing;

[TypeScriptEnum]
[LocalizableEnum(typeof(LicenseUserTypeText))]
public enum LicenseUserType
{
    Excluded,
    Designer,
    Consumer,
    Partner
}
