/*
 * Copies the current formatting, content and cube cultures into the user's profile options and
 * saves them, but only when at least one stored culture is missing or has a different LCID.
 */
using GarmeFen.Core.Cultures;
using GarmeFen.Core.Security;

namespace GarmeFen.Portal.Helpers
{
    public static class ProfileCultureUpdater
    {
        public static void SaveToProfile(IProfileOptions options, IProfileService profileService, CultureSet cultures)
        {
            if (ShouldUpdateProfileCultureOptions(options, cultures))
            {
                options.LastFormattingCulture = cultures.Formatting;
                options.LastLogOnCulture = cultures.Content;
                options.LastCubeCulture = cultures.Cube;
                options.Save(profileService);
            }
        }

        private static bool ShouldUpdateProfileCultureOptions(IProfileOptions options, CultureSet cultures)
        {
            // Cultures are compared by LCID only, so two culture objects with the same LCID count
            // as equal and cause no save.
            return options.LastFormattingCulture == null || options.LastFormattingCulture.LCID != cultures.Formatting.LCID ||
                options.LastLogOnCulture == null || options.LastLogOnCulture.LCID != cultures.Content.LCID ||
                options.LastCubeCulture == null || options.LastCubeCulture.LCID != cultures.Cube.LCID;
        }
    }
}
