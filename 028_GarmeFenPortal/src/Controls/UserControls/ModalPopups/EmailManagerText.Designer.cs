namespace GarmeFen.Portal.Controls.UserControls.ModalPopups
{
    /// <summary>
    /// The e-mail popup's texts, sent to the browser by the portal's client text provider, read from the embedded EmailManagerText resources
    /// (manifest name GarmeFen.Portal.Controls.UserControls.ModalPopups.EmailManagerText.resources; written for the names the part reads).
    /// </summary>
    public class EmailManagerText
    {
        private static global::System.Resources.ResourceManager resourceMan;

        internal EmailManagerText()
        {
        }

        public static global::System.Resources.ResourceManager ResourceManager =>
            resourceMan ??= new global::System.Resources.ResourceManager("GarmeFen.Portal.Controls.UserControls.ModalPopups.EmailManagerText", typeof(EmailManagerText).Assembly);

        public static global::System.Globalization.CultureInfo Culture { get; set; }
    }
}
