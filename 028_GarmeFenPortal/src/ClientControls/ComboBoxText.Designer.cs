namespace GarmeFen.Portal.ClientControls
{
    /// <summary>
    /// The client combo boxes' texts, sent to the browser by the portal's client text provider, read from the embedded ComboBoxText resources
    /// (manifest name GarmeFen.Portal.ClientControls.ComboBoxText.resources; written for the names the part reads).
    /// </summary>
    public class ComboBoxText
    {
        private static global::System.Resources.ResourceManager resourceMan;

        internal ComboBoxText()
        {
        }

        public static global::System.Resources.ResourceManager ResourceManager =>
            resourceMan ??= new global::System.Resources.ResourceManager("GarmeFen.Portal.ClientControls.ComboBoxText", typeof(ComboBoxText).Assembly);

        public static global::System.Globalization.CultureInfo Culture { get; set; }
    }
}
