/*
 * Adds title-change and title-removal events to the per-request event hub. Each Invoke method
 * passes the caller's sender and arguments through unchanged and does nothing when nobody has
 * subscribed.
 */
using GarmeFen.Portal.Controls;

namespace GarmeFen.Portal
{
    /// <summary>
    /// Title edits (their arguments carry the rich-text title).
    /// </summary>
    public partial class EventManager
    {
        public event EventHandler<TitleChangedEventArgs> TitleChanged;
        public event EventHandler<TitleRemovedEventArgs> TitleRemoved;

        public void InvokeTitleChanged(object sender, TitleChangedEventArgs e) => TitleChanged?.Invoke(sender, e);

        public void InvokeTitleRemoved(object sender, TitleRemovedEventArgs e) => TitleRemoved?.Invoke(sender, e);
    }
}
