/*
 * On-load hooks, untyped and as a contravariant generic per Resource subtype.
 */
namespace GarmeFen.Core.Resources
{
	public interface IResourceOnLoadHandler
	{
		void HandleOnLoad(Resource resource);
	}

	public interface IResourceOnLoadHandler<in T> where T : Resource
	{
		void HandleOnLoad(T resource);
	}
}
