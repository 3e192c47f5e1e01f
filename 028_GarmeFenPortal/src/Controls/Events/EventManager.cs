/*
 * Creates one hub per HTTP request on first use and exposes events that controls subscribe to and
 * raise through the Invoke, Request and Show methods. Each raiser forwards to its event with a
 * null-conditional call, so raising with no subscribers does nothing. Handlers run synchronously,
 * in subscription order, on the raising thread. An exception thrown by one handler stops the
 * handlers after it and reaches the raiser. Some raisers take ready-made event arguments; others
 * build them from plain parameters.
 */
using System.Web;
using GarmeFen.Portal.Controls;

namespace GarmeFen.Portal
{
    /// <summary>
    /// The page's event hub: one per request (kept in HttpContext.Items), through which the page's
    /// controls raise and hear page-wide events (panes opened/closed, resources loaded/saved/deleted,
    /// errors, ribbon tab changes) without knowing each other.
    /// </summary>
    public partial class EventManager
    {
        /// <summary>
        /// A private object instance is used as the Items key, so no string key used by other code
        /// can collide with it or overwrite the hub.
        /// </summary>
        private static readonly object ContextKey = new object();

        /// <summary>
        /// Needs a current HTTP request: HttpContext.Current is dereferenced directly, so reading
        /// this outside a request throws a NullReferenceException.
        /// </summary>
        public static EventManager Current
        {
            get
            {
                var items = HttpContext.Current.Items;
                // The pattern match fails both when the key is absent (a null entry) and when it
                // holds something else, and either case stores a fresh hub. Later reads in the
                // same request get that same instance, and its subscriptions go away when the
                // request's Items do.
                if (!(items[ContextKey] is EventManager manager))
                {
                    manager = new EventManager();
                    items[ContextKey] = manager;
                }
                return manager;
            }
        }

        public event EventHandler ActiveResourceChanged;
        public event EventHandler CloseAllPanesRequested;
        public event EventHandler CloseEphemeralPanesRequested;
        public event EventHandler CloseOtherPanesRequested;
        public event EventHandler DiscardAndCloseRequested;
        public event EventHandler SaveAndCloseRequested;
        public event EventHandler GlobalOptionsChanged;
        public event EventHandler LicenseChanged;
        public event EventHandler PageRenderComplete;
        public event EventHandler PortalPaneCollectionChanged;
        public event EventHandler WorkingDateChanged;
        public event EventHandler<ResourceCreateRequestEventArgs> CreateResourceRequest;
        public event EventHandler<PaneLoadRequestEventArgs> LoadPaneRequest;
        public event EventHandler<ResourceLoadRequestEventArgs> LoadResourceRequest;
        public event EventHandler<StatusRibbonEventArgs> ErrorOccurred;
        public event EventHandler<QueryErrorEventArgs> QueryError;
        public event EventHandler<ResourceDeletedEventArgs> ResourceDeleted;
        public event EventHandler<ResourceSavedAsEventArgs> ResourceSavedAs;
        public event EventHandler<RibbonTabChangedEventArgs> RibbonTabChanged;
        public event EventHandler<SimpleMessageEventArgs> ShowSimpleMessage;
        public event EventHandler<EditTitleEventArgs> EditTitle;
        public event EventHandler<EmailResourceEventArgs> EmailResource;
        public event EventHandler<SaveResourceAsEventArgs> SaveResourceAs;

        /// <summary>
        /// Unlike the other raisers, this one takes no sender and always reports the hub itself as
        /// the source.
        /// </summary>
        public void InvokeActiveResourceChanged() => ActiveResourceChanged?.Invoke(this, EventArgs.Empty);

        public void InvokeGlobalOptionsChanged(object sender) => GlobalOptionsChanged?.Invoke(sender, EventArgs.Empty);

        public void InvokeLicenseChanged(object sender, EventArgs e) => LicenseChanged?.Invoke(sender, e);

        public void InvokePageRenderComplete(object sender) => PageRenderComplete?.Invoke(sender, EventArgs.Empty);

        public void InvokePortalPaneCollectionChanged(object sender) => PortalPaneCollectionChanged?.Invoke(sender, EventArgs.Empty);

        public void InvokeWorkingDateChanged(object sender, EventArgs e) => WorkingDateChanged?.Invoke(sender, e);

        public void InvokeLoadResourceRequest(object sender, ResourceLoadRequestEventArgs e) => LoadResourceRequest?.Invoke(sender, e);

        /// <summary>
        /// Shows an error on the page's status ribbon; the source is the raising control's client id.
        /// </summary>
        public void InvokeErrorOccurred(object sender, string message, string details = null) =>
            ErrorOccurred?.Invoke(sender, new StatusRibbonEventArgs(message, details, (sender as System.Web.UI.Control)?.ClientID));

        /// <summary>
        /// Wraps the raw exception in new event arguments, so handlers read it from
        /// QueryErrorEventArgs rather than receiving it directly.
        /// </summary>
        public void InvokeQueryError(object sender, Exception queryException) => QueryError?.Invoke(sender, new QueryErrorEventArgs(queryException));

        public void InvokeResourceDeleted(object sender, ResourceDeletedEventArgs e) => ResourceDeleted?.Invoke(sender, e);

        public void InvokeResourceSavedAs(object sender, ResourceSavedAsEventArgs e) => ResourceSavedAs?.Invoke(sender, e);

        /// <summary>
        /// The preferred tab is passed as a Type, not an instance, and handlers receive it inside
        /// RibbonTabChangedEventArgs.
        /// </summary>
        public void InvokeRibbonTabChanged(object sender, Type preferredTab) => RibbonTabChanged?.Invoke(sender, new RibbonTabChangedEventArgs(preferredTab));

        /// <summary>
        /// Packs title and message into SimpleMessageEventArgs; if nothing subscribes to
        /// ShowSimpleMessage, no message is shown.
        /// </summary>
        public void ShowSimpleMessageBox(object sender, string title, string message) =>
            ShowSimpleMessage?.Invoke(sender, new SimpleMessageEventArgs(title, message));

        /// <summary>
        /// The Request methods differ from the Invoke methods only in name: each passes the
        /// caller's arguments object straight to its event.
        /// </summary>
        public void RequestEditTitle(object sender, EditTitleEventArgs e) => EditTitle?.Invoke(sender, e);

        public void RequestEmailResource(object sender, EmailResourceEventArgs e) => EmailResource?.Invoke(sender, e);

        public void RequestSaveResourceAs(object sender, SaveResourceAsEventArgs e) => SaveResourceAs?.Invoke(sender, e);
    }
}
