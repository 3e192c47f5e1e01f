namespace ObmeDor.UI.Localization
{
    /// <summary>
    /// Texts of the enum values marked [LocalizableEnum(typeof(TruncateHistoryTableJobCodeText))], read from the embedded TruncateHistoryTableJobCodeText resources
    /// (manifest name ObmeDor.UI.Localization.TruncateHistoryTableJobCodeText.resources) under "EnumName_Value".
    /// </summary>
    public class TruncateHistoryTableJobCodeText
    {
        private static global::System.Resources.ResourceManager resourceMan;

        internal TruncateHistoryTableJobCodeText()
        {
        }

        public static global::System.Resources.ResourceManager ResourceManager =>
            resourceMan ??= new global::System.Resources.ResourceManager("ObmeDor.UI.Localization.TruncateHistoryTableJobCodeText", typeof(TruncateHistoryTableJobCodeText).Assembly);

        public static global::System.Globalization.CultureInfo Culture { get; set; }

        public static string TruncateHistoryTableJobCode_DeleteHistory => ResourceManager.GetString("TruncateHistoryTableJobCode_DeleteHistory", Culture);
    }
}
