/*
 * Declares the lookup of a named property accessor for a given model object.
 */
namespace Pelvazo.Web.Core.Resources
{
    internal interface IResourcePropertyAccessor
    {
        IResourceProperty GetProperty(string name,object model);
    }
}
