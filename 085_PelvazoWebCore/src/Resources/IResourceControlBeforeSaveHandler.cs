/*
 * Declares hooks called before a resource is saved. There is an untyped form and a contravariant
 * form bound to one Resource subtype.
 */
using GarmeFen.Core.Resources;

namespace Pelvazo.Web.Core.Resources
{
    public interface IResourceControlBeforeSaveHandler
    {
        void OnBeforeSave(Resource resource);
    }

    public interface IResourceControlBeforeSaveHandler<in T> where T : Resource
    {
        void OnBeforeSave(T resource);
    }
}
