/*
 * Persist hooks in untyped form and as a contravariant generic per Resource subtype.
 */
namespace GarmeFen.Core.Resources
{
	public interface IResourcePersistHandler
	{
		void HandlePersist(Resource resource);
	}

	public interface IResourcePersistHandler<in T> where T : Resource
	{
		void HandlePersist(T resource);
	}
}
