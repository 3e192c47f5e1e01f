/*
 * Builds a ResourcePropertiesViewModel from one Resource.
 */
using GarmeFen.Core.Resources;

namespace GarmeFen.Portal.Controllers
{
	public interface IResourcePropertiesModelBuilder
	{
		ResourcePropertiesViewModel Build(Resource resource);
	}
}
