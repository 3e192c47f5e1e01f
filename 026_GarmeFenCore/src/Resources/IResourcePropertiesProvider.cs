/*
 * Looks up ResourceProperties by resource id; ISystemResourceProvider and IUserResourceService
 * extend it.
 */
namespace GarmeFen.Core.Resources
{
	public interface IResourcePropertiesProvider
	{
		ResourceProperties GetResourceProperties(System.Guid resourceId);
	}
}
