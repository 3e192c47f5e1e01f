using Autofac.AttributeExtensions;

namespace GarmeFen.Core.Resources.Conflicts;

/// <summary>
/// Ends a conflict by keeping one of the conflict resource's two copies: the kept copy takes the conflict resource's
/// place under its parent, and the other copy and the conflict resource are deleted.
/// </summary>
[SingleInstance(As = new[] { typeof(IConflictResolver) })]
public class ConflictResolver : IConflictResolver
{
	private readonly IResourceRepository _resourceRepository;

	public ConflictResolver(IResourceRepository resourceRepository)
	{
		_resourceRepository = resourceRepository;
	}

	public void UseExisting(ConflictResource conflictResource) =>
		Keep(conflictResource, conflictResource.OriginalResource?.Value, conflictResource.IncomingResource?.Value);

	public void UseIncoming(ConflictResource conflictResource) =>
		Keep(conflictResource, conflictResource.IncomingResource?.Value, conflictResource.OriginalResource?.Value);

	private void Keep(ConflictResource conflictResource, Resource kept, Resource dropped)
	{
		if (kept != null)
		{
			kept.Parent = conflictResource.Parent;
			_resourceRepository.SaveOrCreate(kept);
		}

		if (dropped != null)
			_resourceRepository.Delete(dropped);

		_resourceRepository.Delete(conflictResource);
	}
}
