/*
 * Lists the groups that settings fall into: user, security, features, application settings,
 * organizations and system.
 */
using Pelvazo.Attributes;

namespace Pelvazo.Web.Core.Settings
{
    [TypeScriptEnum("Pelvazo")]
    public enum SettingsGroup
    {
        User,
        Security,
        Features,
        ApplicationSettings,
        Organizations,
        System
    }
}
