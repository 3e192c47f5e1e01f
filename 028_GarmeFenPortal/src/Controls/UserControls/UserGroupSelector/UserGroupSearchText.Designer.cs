namespace GarmeFen.Portal.Controls.UserControls.UserGroupSelector
{
    /// <summary>
    /// Texts of the user and group search, read from the embedded UserGroupSearchText resources (manifest name
    /// GarmeFen.Portal.Controls.UserControls.UserGroupSelector.UserGroupSearchText.resources).
    /// </summary>
    public class UserGroupSearchText
    {
        private static global::System.Resources.ResourceManager resourceMan;

        internal UserGroupSearchText()
        {
        }

        public static global::System.Resources.ResourceManager ResourceManager =>
            resourceMan ??= new global::System.Resources.ResourceManager("GarmeFen.Portal.Controls.UserControls.UserGroupSelector.UserGroupSearchText", typeof(UserGroupSearchText).Assembly);

        public static global::System.Globalization.CultureInfo Culture { get; set; }

        public static string Label_Both => ResourceManager.GetString("Label_Both", Culture);
        public static string Label_Groups => ResourceManager.GetString("Label_Groups", Culture);
        public static string Label_NoMembersFound => ResourceManager.GetString("Label_NoMembersFound", Culture);
        public static string Label_Users => ResourceManager.GetString("Label_Users", Culture);
    }
}
