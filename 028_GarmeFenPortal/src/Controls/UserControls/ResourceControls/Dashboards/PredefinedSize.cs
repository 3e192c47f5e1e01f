using System.Drawing;
using System.Web;
using GarmeFen.Resources.Dashboards;
using Pelvazo.Text;


namespace GarmeFen.Portal.Controls.UserControls.ResourceControls.Dashboards
{
    /// <summary>
    /// A class that represents a <see cref="DashboardSizeMode.Preset"/> size and is serialized when using
    /// <see cref="DashboardLayoutTransferMethod.JavaScriptObject"/>.
    /// </summary>
    public class PredefinedSize
    {
        /// <summary>
        /// Both fields are set only by the constructor, so each static preset keeps its label and
        /// size for the life of the process.
        /// </summary>
        private string label;
        private Size? size;
        /// <summary>
        /// A null size means "use the dashboard's current size", while Size.Empty (0 by 0) is what
        /// None uses, so the two are kept distinct.
        /// </summary>
        public PredefinedSize(string label, Size? size)
        {
            this.label = label;
            this.size = size;
        }

        /// <summary>
        /// No size or default.
        /// </summary>
        public static readonly PredefinedSize None = new PredefinedSize(DashboardText.Label_None, System.Drawing.Size.Empty);
        /// <summary>
        /// The current size of the dashboard.
        /// </summary>
        public static readonly PredefinedSize CurrentSize = new PredefinedSize(DashboardText.Label_CurrentSize, null);
        /// <summary>
        /// The <see cref="Size"/> for the desktop 
        /// </summary>
        public static readonly PredefinedSize Desktop = new PredefinedSize(DashboardText.Label_Desktop, new Size(1280, 1024));
        /// <summary>
        /// The <see cref="Size"/> for the wide desktop 
        /// </summary>
        public static readonly PredefinedSize DesktopWide = new PredefinedSize(DashboardText.Label_DesktopWide, DashboardLayout.DesktopWideSize);
        /// <summary>
        /// The <see cref="Size"/> for a tablet in a portrait orientation.
        /// </summary>
        public static readonly PredefinedSize TabletPortrait = new PredefinedSize(DashboardText.Label_TabletPortrait, new Size(768, 1024));
        /// <summary>
        /// The <see cref="Size"/> for a tablet in a landscape orientation.
        /// </summary>
        public static readonly PredefinedSize TabletLandscape = new PredefinedSize(DashboardText.Label_TabletLandscape, new Size(1024, 768));
        /// <summary>
        /// The <see cref="Size"/> for a phone in a portrait orientation.
        /// </summary>
        public static readonly PredefinedSize PhonePortrait = new PredefinedSize(DashboardText.Label_PhonePortrait, new Size(480, 800));
        /// <summary>
        /// The <see cref="Size"/> for a phone in a landscape orientation.
        /// </summary>
        public static readonly PredefinedSize PhoneLandscape = new PredefinedSize(DashboardText.Label_PhoneLandscape, new Size(800, 480));
        
        /// <summary>
        /// Gets the label for the <see cref="PredefinedSize"/> to use in UI controls.
        /// </summary>
        public string Label => label;

        /// <summary>
        /// Gets the <see cref="Size"/> of the <see cref="PredefinedSize"/>, or <see langword="null"/> to use the current size of the dashboard.
        /// </summary>
        public Size? Size => size;

        /// <summary>
        /// Returns the <see cref="Label"/>, replacing the {0} and {1} placeholders with the size.
        /// </summary>
        /// <returns>The label, with replacements for <see cref="System.Drawing.Size.Width"/> and <see cref="System.Drawing.Size.Height"/> for
        /// {0} and {1}, or the label alone for a null <see cref="System.Drawing.Size"/>.</returns>
        public override string ToString()
        {
            // A null Size marks the current dashboard size, which has no fixed numbers to put into
            // the label, so the label is returned unformatted.
            if (!Size.HasValue)
                return Label;
            // The label is a format string with {0} for width and {1} for height; for
            // TabletPortrait this yields 768 and 1024 in those places.
            return Label.FormatWith(Size.Value.Width, Size.Value.Height);
        }
    }
}
