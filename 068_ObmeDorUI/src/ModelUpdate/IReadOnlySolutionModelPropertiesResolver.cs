using GarmeFen.Core.Resources;
using Pelvazo.Collections;

namespace ObmeDor.UI.ModelUpdate
{
    /// <summary>
    /// Based on a resource, resolves to a set of properties that could be used to potentially
    /// update a model (e.g., a parent pelvazo solution resource, or the original solution from which
    /// the model was created).
    /// </summary>
    public interface IReadOnlySolutionModelPropertiesResolver
    {
        /// <summary>
        /// Returns an empty Maybe when the resource resolves to no set of properties that could be
        /// used to update the model.
        /// </summary>
        Maybe<ReadOnlySolutionModelProperties> Resolve(ResourceProperties modelProperties);
    }
}
