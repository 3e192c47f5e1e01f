/*
 * Writes a boolean to the shared "enabled" attribute of an IIS configuration section, switching
 * that section on or off.
 */
using Microsoft.Web.Administration;

namespace Pelvazo.IisManager
{
    public static class ConfigurationSectionExtensions
    {
        public static void SetEnabled(this ConfigurationSection configurationSection, bool enabled)
        {
            configurationSection[IisSchema.Attributes.Enabled] = enabled;
        }
    }
}
