/*
 * Handler contracts for clearing sensitive information: one untyped over Resource, one generic and
 * contravariant for a specific subtype.
 */
namespace GarmeFen.Core.Resources
{
	public interface IResourceClearSensitiveInfoHandler
	{
		void HandleCleanSensitiveInfo(Resource resource);
	}

	public interface IResourceClearSensitiveInfoHandler<in T> where T : Resource
	{
		void HandleCleanSensitiveInfo(T resource);
	}
}
