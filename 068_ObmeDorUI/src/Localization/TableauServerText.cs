namespace ObmeDor.UI.Localization
{
    /// <summary>
    /// Texts of the enum values marked [LocalizableEnum(typeof(TableauServerText))], read from the embedded TableauServerText resources
    /// (manifest name ObmeDor.UI.Localization.TableauServerText.resources) under "EnumName_Value".
    /// </summary>
    public class TableauServerText
    {
        private static global::System.Resources.ResourceManager resourceMan;

        internal TableauServerText()
        {
        }

        public static global::System.Resources.ResourceManager ResourceManager =>
            resourceMan ??= new global::System.Resources.ResourceManager("ObmeDor.UI.Localization.TableauServerText", typeof(TableauServerText).Assembly);

        public static global::System.Globalization.CultureInfo Culture { get; set; }

        public static string TableauServerType_None => ResourceManager.GetString("TableauServerType_None", Culture);
        public static string TableauServerType_TableauServer => ResourceManager.GetString("TableauServerType_TableauServer", Culture);
    }
}
