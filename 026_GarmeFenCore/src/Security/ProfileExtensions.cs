using GarmeFen.Core.Settings.New;

namespace GarmeFen.Core.Security
{
    public static class ProfileExtensions
    {
        /// <summary>
        /// The stored option name is the key's own name, "NewUIOptOutKey"; renaming the field
        /// changes which stored value is read.
        /// </summary>
        internal static readonly string NewUIOptOutKey = nameof(NewUIOptOutKey);
        
        public static bool IsUsingNewUI(this IOrganizationScopedProfile profile)
        {
            return IsUsingNewUI(profile.Options);
        }

        /// <summary>
        /// Returns false when the new UI switch is off or the user has opted out.
        /// If no opt-out option is stored, the system's new UI by default setting decides.
        /// </summary>
        public static bool IsUsingNewUI(this IProfileOptions profileOptions)
        {
            if (CoreSwitch.NewUI.Enabled)
            {
                // Negating a null bool? stays null, so a missing opt-out falls through to the
                // system default; true means opted out.
                var isUsingNewUi = !profileOptions.GetCustomOrDefault<bool?>(NewUIOptOutKey);
                return isUsingNewUi ?? StaticSettingFactory.GetSystemSetting<NewUIByDefault>().Value;
            }
            return false;
        }

        public static void SetNewUIOptOut(this IProfileOptions profileOptions, bool optOut)
        {
            profileOptions.SetCustom(NewUIOptOutKey, optOut);
        }
    }
}
