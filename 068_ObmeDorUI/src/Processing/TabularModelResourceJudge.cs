/*
 * Decides whether a model resource is a tabular model. Three conditions must all hold:
 * warehouse-only is not forced, the installation is licensed for cubes, and the semantic layer
 * type is Tabular.
 */
using GarmeFen.Core.Resources.DataSources;
using ObmeDor.UI.ModelServers;
using ObmeDor.UI.Resources;

namespace ObmeDor.UI.Processing;

public class TabularModelResourceJudge : ITabularModelResourceJudge
{
    private readonly ILicensedForCubeJudge licensedForCubeJudge;

    public TabularModelResourceJudge(ILicensedForCubeJudge licensedForCubeJudge)
    {
        this.licensedForCubeJudge = licensedForCubeJudge;
    }

    public bool IsTabular(IModelResourceBase modelResource)
    {
        // Short-circuit order means a forced warehouse-only model is rejected without consulting
        // the licence judge.
        return !modelResource.Data.ForceWarehouseOnly
               && licensedForCubeJudge.IsLicensedForCube()
               && modelResource.Data.SemanticLayerType == SemanticLayerType.Tabular;
    }
}
