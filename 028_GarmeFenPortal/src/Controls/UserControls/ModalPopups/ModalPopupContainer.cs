/*
 * Wraps a single child popup whose control is recreated on every request during Init, so the
 * popup's own view state and postback events are restored before they are needed. Show prepares
 * the popup and marks the container as shown. The popup's Closed event clears that flag and is
 * raised again with this container as sender. While hidden, rendering emits nothing at all, not
 * even the popup's own markup.
 */
using System.Web.UI;

namespace GarmeFen.Portal.Controls.UserControls.ModalPopups
{
    /// <summary>
    /// Holds one modal popup control (loaded from ControlPath, or created from ControlType) and
    /// shows it over the page: Show prepares the popup with its display arguments and renders it
    /// (plain HTML: a mask and a dialog box with the title) until the popup reports Closed. The
    /// shown state and title survive postbacks in view state.
    /// </summary>
    public class ModalPopupContainer : Control, INamingContainer
    {
        /// <summary>
        /// Set only in CreateChildControls, so any member that uses it must first make sure the
        /// child controls exist.
        /// </summary>
        private IModalPopupControl _popup;

        public event EventHandler<ModalPopupClosedEventArgs> Closed;

        public string ControlPath { get; set; }

        public Type ControlType { get; set; }

        /// <summary>
        /// Width and Height are in pixels; a null value leaves that dimension out of the dialog's
        /// inline style, so CSS alone decides it.
        /// </summary>
        public int? Width { get; set; }

        public int? Height { get; set; }

        /// <summary>
        /// Stacking order among open popups; a higher level shows above a lower one.
        /// </summary>
        public int NestingLevel { get; set; }

        public bool Shown
        {
            // Defaults to false when the view state has no entry, as on a first request.
            get => ViewState["Shown"] as bool? ?? false;
            private set => ViewState["Shown"] = value;
        }

        private string Title
        {
            get => ViewState["Title"] as string;
            set => ViewState["Title"] = value;
        }

        private string TitleImagePath
        {
            get => ViewState["TitleImagePath"] as string;
            set => ViewState["TitleImagePath"] = value;
        }

        public void Show(ModalPopupDisplayArgs displayArgs)
        {
            // Makes sure the popup exists even if Show runs before Init has built it; the call
            // does nothing when the child controls already exist.
            EnsureChildControls();
            // The popup is prepared with the display arguments before its own child controls are
            // forced into existence, so its children can be built from what Prepare set.
            _popup.Prepare(displayArgs);
            _popup.EnsureChildControls();
            Title = displayArgs.Title;
            TitleImagePath = displayArgs.TitleImagePath?.Path;
            Shown = true;
        }

        protected override void CreateChildControls()
        {
            base.CreateChildControls();
            // ControlPath takes precedence over ControlType. If both are null,
            // Activator.CreateInstance throws an ArgumentNullException, and a control that does
            // not implement IModalPopupControl fails on the cast below.
            var control = ControlPath != null ? Page.LoadControl(ControlPath) : (Control)Activator.CreateInstance(ControlType);
            // A fixed ID keeps the popup's client and unique IDs the same on every request, which
            // view state and postback data need in order to find it again.
            control.ID = "popup";
            _popup = (IModalPopupControl)control;
            _popup.Closed += Popup_Closed;
            Controls.Add(control);
        }

        protected override void OnInit(EventArgs e)
        {
            base.OnInit(e);
            // Building the child in Init, before view state loads, lets the popup restore its
            // state and handle postback events on every request, whether or not it is shown.
            EnsureChildControls();
        }

        private void Popup_Closed(object sender, ModalPopupClosedEventArgs e)
        {
            // Shown is cleared before Closed is raised, so a handler that calls Show again ends
            // with the popup shown rather than hidden.
            Shown = false;
            Closed?.Invoke(this, e);
        }

        protected override void Render(HtmlTextWriter writer)
        {
            if (!Shown)
                return;

            // Each nesting level takes a band of 10 values starting at 10000. Level 2 gives a mask
            // at 10020 and a dialog at 10021, so a level 3 mask at 10030 covers the level 2
            // dialog.
            var zIndex = 10000 + NestingLevel * 10;
            writer.AddAttribute(HtmlTextWriterAttribute.Id, ClientID);
            writer.AddAttribute(HtmlTextWriterAttribute.Class, "modalPopup");
            writer.RenderBeginTag(HtmlTextWriterTag.Div);

            writer.AddAttribute(HtmlTextWriterAttribute.Class, "modalPopupMask");
            writer.AddStyleAttribute("z-index", zIndex.ToString());
            writer.RenderBeginTag(HtmlTextWriterTag.Div);
            writer.RenderEndTag();

            writer.AddAttribute(HtmlTextWriterAttribute.Class, "modalPopupDialog");
            writer.AddStyleAttribute("z-index", (zIndex + 1).ToString());
            if (Width != null)
                writer.AddStyleAttribute(HtmlTextWriterStyle.Width, Width + "px");
            if (Height != null)
                writer.AddStyleAttribute(HtmlTextWriterStyle.Height, Height + "px");
            writer.RenderBeginTag(HtmlTextWriterTag.Div);

            writer.AddAttribute(HtmlTextWriterAttribute.Class, "modalPopupTitle");
            writer.RenderBeginTag(HtmlTextWriterTag.Div);
            if (!string.IsNullOrEmpty(TitleImagePath))
            {
                // The stored path is app-relative without the leading tilde and slash; both are
                // added here before the URL is resolved for the client.
                writer.AddAttribute(HtmlTextWriterAttribute.Src, ResolveClientUrl("~/" + TitleImagePath));
                writer.AddAttribute(HtmlTextWriterAttribute.Alt, string.Empty);
                writer.RenderBeginTag(HtmlTextWriterTag.Img);
                writer.RenderEndTag();
            }
            // The title is HTML-encoded, and a null title renders as empty text while the title
            // bar is still written.
            writer.WriteEncodedText(Title ?? string.Empty);
            writer.RenderEndTag();

            RenderChildren(writer);

            writer.RenderEndTag();
            writer.RenderEndTag();
        }
    }
}
