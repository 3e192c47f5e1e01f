namespace ObmeDor.UI.Localization.Tooltips
{
    /// <summary>
    /// The modeller's wizard tooltips, sent to the browser under their script key, read from the embedded WizardTooltips resources (manifest name ObmeDor.UI.Localization.Tooltips.WizardTooltips.resources;
    /// the client script that names the texts is not in the tree).
    /// </summary>
    public class WizardTooltips
    {
        private static global::System.Resources.ResourceManager resourceMan;

        internal WizardTooltips()
        {
        }

        public static global::System.Resources.ResourceManager ResourceManager =>
            resourceMan ??= new global::System.Resources.ResourceManager("ObmeDor.UI.Localization.Tooltips.WizardTooltips", typeof(WizardTooltips).Assembly);

        public static global::System.Globalization.CultureInfo Culture { get; set; }
    }
}
