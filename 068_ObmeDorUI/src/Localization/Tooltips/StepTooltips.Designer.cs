namespace ObmeDor.UI.Localization.Tooltips
{
    /// <summary>
    /// The modeller's step tooltips, sent to the browser under their script key, read from the embedded StepTooltips resources (manifest name ObmeDor.UI.Localization.Tooltips.StepTooltips.resources;
    /// the client script that names the texts is not in the tree).
    /// </summary>
    public class StepTooltips
    {
        private static global::System.Resources.ResourceManager resourceMan;

        internal StepTooltips()
        {
        }

        public static global::System.Resources.ResourceManager ResourceManager =>
            resourceMan ??= new global::System.Resources.ResourceManager("ObmeDor.UI.Localization.Tooltips.StepTooltips", typeof(StepTooltips).Assembly);

        public static global::System.Globalization.CultureInfo Culture { get; set; }
    }
}
