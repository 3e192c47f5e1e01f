namespace ObmeDor.UI.Localization.Tooltips
{
    /// <summary>
    /// The modeller's process script tooltips, sent to the browser under their script key, read from the embedded ProcessScriptTooltips resources (manifest name ObmeDor.UI.Localization.Tooltips.ProcessScriptTooltips.resources;
    /// the client script that names the texts is not in the tree).
    /// </summary>
    public class ProcessScriptTooltips
    {
        private static global::System.Resources.ResourceManager resourceMan;

        internal ProcessScriptTooltips()
        {
        }

        public static global::System.Resources.ResourceManager ResourceManager =>
            resourceMan ??= new global::System.Resources.ResourceManager("ObmeDor.UI.Localization.Tooltips.ProcessScriptTooltips", typeof(ProcessScriptTooltips).Assembly);

        public static global::System.Globalization.CultureInfo Culture { get; set; }
    }
}
