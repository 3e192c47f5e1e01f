/*
 * Contravariant per-type handler, so a handler for Resource also serves any subtype.
 */
namespace GarmeFen.Core.Resources
{
	public interface IResourceDeleteHandler<in T> where T : Resource
	{
		void HandleDelete(T resource);
	}
}
