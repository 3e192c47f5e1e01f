/*
 * Decides whether a model resource lies under a solution folder whose deployment is running, by
 * matching folder ancestors against running deployment ids.
 */
#nullable enable
using System.Linq;
using Autofac.AttributeExtensions;
using GarmeFen.Core.Resources;
using Pelvazo.Web.Core.SolutionDeployment;

namespace ObmeDor.UI.Controllers.SolutionUpgrade;

[SingleInstance(As = [typeof(ISolutionUpgradeRunningJudge)])]
public class SolutionUpgradeRunningJudge : ISolutionUpgradeRunningJudge
{
  private readonly ISolutionDeployment solutionDeployment;
  private readonly IResourceAncestryService resourceAncestryService;

  public SolutionUpgradeRunningJudge(ISolutionDeployment solutionDeployment
                                   , IResourceAncestryService resourceAncestryService)
  {
    this.solutionDeployment = solutionDeployment;
    this.resourceAncestryService = resourceAncestryService;
  }

  /// <inheritdoc />
  public bool IsUndergoingUpgrade(IResourceReference resource)
  {
    // Non-model resources always give false; for a model, each running id is compared with ids
    // built from every Folder ancestor's parent Id and default-culture name.
    return resource.ResourceTypeName == "ModelResource" &&
           solutionDeployment.RunningDeploymentId.Any(deploymentId =>
             resourceAncestryService.AncestryProperties(resource.ResourceProperties)
                                    .Where(IsFolder)
                                    .Select(p => new SolutionDeploymentId(p.Parent.Id, p.Name.DefaultCultureValue))
                                    .Contains(deploymentId)
           );
  }

  private static bool IsFolder(ResourceProperties p) => p.ResourceType == "Folder";
}
