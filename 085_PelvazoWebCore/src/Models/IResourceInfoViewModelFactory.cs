using GarmeFen.Core.Resources;

namespace Pelvazo.Web.Core.Models
{
    public interface IResourceInfoViewModelFactory
    {
        /// <summary>
        /// Create a new ResourceInfoViewModel with populated properties.
        /// </summary>
        ResourceInfoViewModel Create(Resource resource);

        /// <summary>
        /// Populate the given ResourceInfoViewModel with data from the given Resource.
        /// </summary>
        void Populate(ResourceInfoViewModel model, Resource resource);
    }
}
