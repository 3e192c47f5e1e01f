/*
 * Creates a ModelViewModel from a ModelResource.
 */
using ObmeDor.UI.Resources;

namespace ObmeDor.UI.Models
{
    public interface IModelViewModelFactory
    {
        ModelViewModel Create(ModelResource modelResource);
    }
}
