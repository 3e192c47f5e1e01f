namespace GarmeFen.Portal.Controls.UserControls.RichTextEditor
{
    /// <summary>
    /// Texts read as RichTextEditorText.X, from the embedded RichTextEditorText resources (manifest name GarmeFen.Portal.Controls.UserControls.RichTextEditor.RichTextEditorText.resources;
    /// plain English values written from the names, with {0}.. where the callers format them).
    /// </summary>
    public class RichTextEditorText
    {
        private static global::System.Resources.ResourceManager resourceMan;

        internal RichTextEditorText()
        {
        }

        public static global::System.Resources.ResourceManager ResourceManager =>
            resourceMan ??= new global::System.Resources.ResourceManager("GarmeFen.Portal.Controls.UserControls.RichTextEditor.RichTextEditorText", typeof(RichTextEditorText).Assembly);

        public static global::System.Globalization.CultureInfo Culture { get; set; }

        public static string Label_BrokenResourceLink => ResourceManager.GetString("Label_BrokenResourceLink", Culture);
        public static string Token_PageBreak => ResourceManager.GetString("Token_PageBreak", Culture);
    }
}
