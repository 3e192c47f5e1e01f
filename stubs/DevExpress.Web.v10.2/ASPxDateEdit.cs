// Stand-in for DevExpress's ASPxDateEdit v10.2 (commercial, not served), written from the portal's
// uses: a date box rendered as a plain <input type="text"> showing Date in DisplayFormatString,
// read back from the posted form in EditFormatString (or the current culture's format).
using System;
using System.Collections.Specialized;
using System.Globalization;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace DevExpress.Web.ASPxEditors
{
    public class ASPxDateEdit : WebControl, IPostBackDataHandler
    {
        public ASPxDateEdit() : base(HtmlTextWriterTag.Input)
        {
        }

        public DateTime Date
        {
            get => (DateTime?)ViewState["Date"] ?? DateTime.MinValue;
            set => ViewState["Date"] = value;
        }

        public string DisplayFormatString { get; set; }
        public string EditFormatString { get; set; }
        public DateEditClientSideEvents ClientSideEvents { get; } = new DateEditClientSideEvents();

        /// <summary>Raised after a postback changed the date.</summary>
        public event EventHandler DateChanged;

        protected override void OnPreRender(EventArgs e)
        {
            base.OnPreRender(e);
            Page?.RegisterRequiresPostBack(this);
        }

        protected override void AddAttributesToRender(HtmlTextWriter writer)
        {
            ClientSideEvents.AddAttributes(this);
            base.AddAttributesToRender(writer);
            writer.AddAttribute(HtmlTextWriterAttribute.Type, "text");
            writer.AddAttribute(HtmlTextWriterAttribute.Name, UniqueID);
            // Only DisplayFormatString shapes the shown text, even while the box is being edited,
            // whereas the real editor switches to EditFormatString when it has focus.
            writer.AddAttribute(HtmlTextWriterAttribute.Value, Date == DateTime.MinValue ? "" : Date.ToString(DisplayFormatString ?? "d", CultureInfo.CurrentCulture));
        }

        public bool LoadPostData(string postDataKey, NameValueCollection postCollection)
        {
            var text = postCollection[postDataKey];
            if (text == null)
                return false;
            var date = DateTime.MinValue;
            if (text.Trim().Length > 0
                && !DateTime.TryParseExact(text.Trim(), EditFormatString ?? DisplayFormatString ?? "d", CultureInfo.CurrentCulture, DateTimeStyles.None, out date)
                && !DateTime.TryParse(text, CultureInfo.CurrentCulture, DateTimeStyles.None, out date))
                return false;
            if (date == Date)
                return false;
            Date = date;
            return true;
        }

        public void RaisePostDataChangedEvent() => DateChanged?.Invoke(this, EventArgs.Empty);
    }

    public class DateEditClientSideEvents : ClientSideEvents
    {
        public string DateChanged { get => Get(nameof(DateChanged)); set => Set(nameof(DateChanged), value); }
    }
}
