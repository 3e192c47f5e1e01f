/*
 * Contract taking an Organization and a User to clear that organization's model process artifacts.
 */
using GarmeFen.Core.Security;

namespace GarmeFen.Core.Resources
{
	public interface IModelProcessArtifactsCleaner
	{
		void ClearModelProcessArtifactsForOrg(Organization organization, User user);
	}
}
