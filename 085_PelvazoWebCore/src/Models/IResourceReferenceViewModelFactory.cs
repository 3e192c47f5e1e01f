using GarmeFen.Core.Resources;

namespace Pelvazo.Web.Core.Models
{
    public interface IResourceReferenceViewModelFactory
    {
        /// <summary>
        /// Create a new ResourceReferenceViewModel with populated properties.
        /// </summary>
        ResourceReferenceViewModel Create(ResourceProperties resourceProperties);

        /// <summary>
        /// Populate the given ResourceReferenceViewModel with data from the given ResourceProperties.
        /// </summary>
        void Populate(ResourceReferenceViewModel model, ResourceProperties resourceProperties);
    }
}
