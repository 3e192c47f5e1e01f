// Stand-in for the DevExpress ASP.NET controls v10.2 (commercial, not served): the small shared
// types the portal's code sets on the grid, tree list and date edit (image settings, client-side
// event handlers, the three-state boolean and the sort order).
using System.Collections.Generic;
using System.Web.UI.WebControls;

namespace DevExpress.Utils
{
    public enum DefaultBoolean
    {
        True,
        False,
        Default
    }
}

namespace DevExpress.Data
{
    public enum ColumnSortOrder
    {
        None,
        Ascending,
        Descending
    }
}

namespace DevExpress.Web
{
    /// <summary>An image a control shows: its URL and size.</summary>
    public class ImageProperties
    {
        public string Url { get; set; }
        public Unit Width { get; set; }
        public Unit Height { get; set; }
    }

    /// <summary>
    /// The JavaScript handlers of a control's client-side events, by event name; rendered as
    /// data-event-* attributes of the control's element.
    /// </summary>
    public class ClientSideEvents
    {
        internal readonly Dictionary<string, string> Handlers = new Dictionary<string, string>();

        protected string Get(string name) => Handlers.TryGetValue(name, out var h) ? h : null;
        protected void Set(string name, string handler) => Handlers[name] = handler;

        internal void AddAttributes(WebControl control)
        {
            foreach (var h in Handlers)
                if (!string.IsNullOrEmpty(h.Value))
                    control.Attributes["data-event-" + h.Key.ToLowerInvariant()] = h.Value;
        }
    }
}
