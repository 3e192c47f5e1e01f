using GarmeFen.Core.Resources;
using Pelvazo.Web.Core.Resources;

namespace GarmeFen.Portal.Controls
{
    // The arguments of the page's EventManager events (see EventManager).

    /// <summary>
    /// Asks the page to open a resource in a pane; ViewMode null means the plain open view.
    /// </summary>
    public class ResourceLoadRequestEventArgs : EventArgs
    {
        public ResourceLoadRequestEventArgs(Guid resourceId)
            : this(new ResourceReference<Resource>(resourceId))
        {
        }

        public ResourceLoadRequestEventArgs(Guid resourceId, ResourceControlType viewMode)
            : this(resourceId)
        {
            ViewMode = viewMode;
        }

        public ResourceLoadRequestEventArgs(IResourceReference resourceReference)
        {
            ResourceReference = resourceReference;
        }

        public IResourceReference ResourceReference { get; }

        public ResourceControlType? ViewMode { get; }
    }

    /// <summary>
    /// Asks the page to open a pane that shows no resource (by its pane name and parameters).
    /// </summary>
    public class PaneLoadRequestEventArgs : EventArgs
    {
        public string PaneName { get; set; }

        public string Parameters { get; set; }
    }

    /// <summary>
    /// Asks the page to open a pane on a new resource of the given type under the given folder.
    /// </summary>
    public class ResourceCreateRequestEventArgs : EventArgs
    {
        public Type ResourceType { get; set; }

        public Guid? ParentId { get; set; }

        public object Parameters { get; set; }
    }

    /// <summary>
    /// An error for the page's status ribbon.
    /// </summary>
    public class StatusRibbonEventArgs : EventArgs
    {
        public StatusRibbonEventArgs(string message, string details, string sourceId)
        {
            Message = message;
            Details = details;
            SourceId = sourceId;
        }

        public string Message { get; }

        public string Details { get; }

        public string SourceId { get; }
    }

    public class QueryErrorEventArgs : EventArgs
    {
        public QueryErrorEventArgs(Exception queryException)
        {
            QueryException = queryException;
        }

        public Exception QueryException { get; }
    }

    public class RibbonTabChangedEventArgs : EventArgs
    {
        public RibbonTabChangedEventArgs(Type preferredTab)
        {
            PreferredTab = preferredTab;
        }

        /// <summary>
        /// The tab's option item type (e.g. OptionItemTypes.Tabs.Data).
        /// </summary>
        public Type PreferredTab { get; }
    }

    public class SimpleMessageEventArgs : EventArgs
    {
        public SimpleMessageEventArgs(string title, string message)
        {
            Title = title;
            Message = message;
        }

        public string Title { get; }

        public string Message { get; }
    }

    public class ResourceDeletedEventArgs : EventArgs
    {
        public Guid ResourceId { get; set; }
    }

    /// <summary>
    /// A resource was saved under a new name and folder (from the save-as popup).
    /// </summary>
    public class ResourceSavedAsEventArgs : EventArgs
    {
        public Guid ResourceId { get; set; }

        public Guid DestinationFolderId { get; set; }

        public string Name { get; set; }

        public string Description { get; set; }
    }

    /// <summary>
    /// Asks the page for the save-as popup on a resource.
    /// </summary>
    public class SaveResourceAsEventArgs : EventArgs
    {
        public Resource Resource { get; set; }
    }

    public class EditTitleEventArgs : EventArgs
    {
        public EditTitleEventArgs(Resource resource)
        {
            Resource = resource;
        }

        public Resource Resource { get; }
    }

    public class EmailResourceEventArgs : EventArgs
    {
        public EmailResourceEventArgs(IResourceReference resourceReference)
        {
            ResourceReference = resourceReference;
        }

        public IResourceReference ResourceReference { get; }
    }
}
