namespace ObmeDor.UI.Localization
{
    /// <summary>
    /// Texts of the enum values marked [LocalizableEnum(typeof(ClearHistoryTableJobCodeText))], read from the embedded ClearHistoryTableJobCodeText resources
    /// (manifest name ObmeDor.UI.Localization.ClearHistoryTableJobCodeText.resources) under "EnumName_Value".
    /// </summary>
    public class ClearHistoryTableJobCodeText
    {
        private static global::System.Resources.ResourceManager resourceMan;

        internal ClearHistoryTableJobCodeText()
        {
        }

        public static global::System.Resources.ResourceManager ResourceManager =>
            resourceMan ??= new global::System.Resources.ResourceManager("ObmeDor.UI.Localization.ClearHistoryTableJobCodeText", typeof(ClearHistoryTableJobCodeText).Assembly);

        public static global::System.Globalization.CultureInfo Culture { get; set; }

        public static string ClearHistoryTableJobCode_ClearHistory => ResourceManager.GetString("ClearHistoryTableJobCode_ClearHistory", Culture);
    }
}
