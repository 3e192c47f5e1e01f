/*
 * Resolves the OData URL string for a given ModelResource.
 */
using ObmeDor.UI.Resources;

namespace ObmeDor.UI.Models
{
    public interface IModelODataUrlResolver
    {
        string Resolve(ModelResource model);
    }
}
