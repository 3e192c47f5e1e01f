#nullable enable
using System.Linq;
using GarmeFen.Core.Persistence.SearchFilters;
using GarmeFen.Core.Resources;
using ObmeDor.UI.Resources;

namespace ObmeDor.UI.Controllers.SolutionUpgrade;

/// <summary>
/// Copies the artifacts that the regular modeller UI creates, i.e. for modify / refresh / etc
/// </summary>
/// <remarks>
/// We can't assume that the user will have run some particular artifact producing process
/// </remarks>
public class ModelProcessArtifactCopier : IModelProcessArtifactCopier
{
  private readonly IInsecureResourceService insecureResourceService;
  private readonly IResourceRepository      resourceRepository;

  public ModelProcessArtifactCopier
    ( IInsecureResourceService insecureResourceService
    , IResourceRepository resourceRepository
    )
  {
    this.insecureResourceService = insecureResourceService;
    this.resourceRepository = resourceRepository;
  }

  /// <inheritdoc />
  public void CopyArtifact(ModelResource source, ModelResource destination)
  {
    // Only the first artifact child of the source is copied; if the source has none, nothing
    // happens and the destination keeps whatever artifact it already had.
    var sourceArtifactResource =
      insecureResourceService.SearchChildResources(source.Id, new CachedResourceTypeFilter<ModelProcessArtifactResource>()).FirstOrDefault();
    if (sourceArtifactResource is not null)
    {
      var destinationArtifactResource =
        insecureResourceService.SearchChildResources(destination.Id, new CachedResourceTypeFilter<ModelProcessArtifactResource>()).FirstOrDefault();

      // The old destination artifact is deleted before the clone is created, so the destination
      // never ends up holding two artifacts.
      if (destinationArtifactResource is not null)
      {
        resourceRepository.Delete(destinationArtifactResource);
      }

      // The clone gets a new id so it does not clash with the source artifact, which stays in
      // place.
      var clonedResource = sourceArtifactResource.CloneAndReplaceGuid();
      clonedResource.Parent = destination;
      resourceRepository.SystemCreate(clonedResource);
    }
  }
}
