/*
 * Creates links from a core resource, either a plain link or a drill target.
 */
using GarmeFen.Core.Resources;

namespace GarmeFen.Portal.Models
{
	public interface IResourceLinkFactory
	{
		ResourceLink CreateLink(Core.Resources.Resource resource);
		ResourceLink CreateDrillTarget(Core.Resources.Resource target);
	}
}
