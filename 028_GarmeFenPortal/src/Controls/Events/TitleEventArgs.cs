using GarmeFen.Resources.RichTextObjects;

namespace GarmeFen.Portal.Controls
{
    /// <summary>
    /// A resource's title was edited (ResourceId: the resource whose title it is).
    /// </summary>
    public class TitleChangedEventArgs : EventArgs
    {
        public TitleChangedEventArgs(Guid resourceId, RichTextObject title)
        {
            ResourceId = resourceId;
            Title = title;
        }

        public Guid ResourceId { get; }

        public RichTextObject Title { get; }
    }

    /// <summary>
    /// A resource's title was removed.
    /// </summary>
    public class TitleRemovedEventArgs : EventArgs
    {
        public TitleRemovedEventArgs(Guid resourceId)
        {
            ResourceId = resourceId;
        }

        public Guid ResourceId { get; }
    }
}
