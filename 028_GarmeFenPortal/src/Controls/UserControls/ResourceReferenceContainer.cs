using System;
using GarmeFen.Core.Resources;

namespace GarmeFen.Portal.Controls.UserControls
{
    /// <summary>
    /// The reference a resource pane and its control container share: when the container saves the resource as a new
    /// one, it puts the new reference here and the pane sees it too.
    /// </summary>
    [Serializable]
    public class ResourceReferenceContainer
    {
        public ResourceReferenceContainer(IResourceReference resourceReference)
        {
            ResourceReference = resourceReference;
        }

        public IResourceReference ResourceReference { get; set; }
    }
}
