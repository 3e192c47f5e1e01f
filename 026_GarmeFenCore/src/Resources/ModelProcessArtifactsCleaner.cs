using System.Linq;
using GarmeFen.Core.Persistence;
using GarmeFen.Core.Persistence.SearchFilters;
using GarmeFen.Core.Security;

namespace GarmeFen.Core.Resources
{
	/// <summary>
	/// A model keeps the results of its last process checks in a child resource of type
	/// ModelProcessArtifactResource (the modeller's), and makes a new one when it finds none. Clearing
	/// deletes every such resource of the organization the user can see, as that user and in the two steps of
	/// ResourceRepository.Delete: one the user may not manage throws there and stops the clearing.
	/// </summary>
	public class ModelProcessArtifactsCleaner : IModelProcessArtifactsCleaner
	{
		/// <summary>
		/// Resource type names are the bare class names (ResourceTypeFilter).
		/// </summary>
		private const string ModelProcessArtifactResourceType = "ModelProcessArtifactResource";

		private readonly ISecureResourceProvider _resources;
		private readonly ISecurityService _securityService;
		private readonly IPersistenceManager _persistence;

		public ModelProcessArtifactsCleaner(ISecureResourceProvider resources, ISecurityService securityService, IPersistenceManager persistence)
		{
			_resources = resources;
			_securityService = securityService;
			_persistence = persistence;
		}

		public void ClearModelProcessArtifactsForOrg(Organization organization, User user)
		{
			var artifacts = _resources.SearchAllResourceProperties(organization.Id, user,
				new ResourceTypeFilter(new[] { ModelProcessArtifactResourceType })).ToList();

			foreach (ResourceProperties artifact in artifacts)
			{
				_securityService.EnsureCanManageResource(artifact, user);
				_persistence.DeleteResource(artifact, user.UserId);
			}
		}
	}
}
