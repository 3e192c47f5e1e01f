using System;

namespace GarmeFen.Portal.Controls.UserControls.ResourceControls
{
    /// <summary>
    /// Raised by a ResourceListItem when the user removes its resource from the list.
    /// </summary>
    public class ResourceListItemRemoveEventArgs : EventArgs
    {
        public ResourceListItemRemoveEventArgs(Guid resourceIdToRemove)
        {
            ResourceIdToRemove = resourceIdToRemove;
        }

        public Guid ResourceIdToRemove { get; }
    }
}
