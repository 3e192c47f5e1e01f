/*
 * Decides whether a model resource must be handled as warehouse-only, meaning without any cube
 * work. It returns true when warehouse-only is forced on the model, or when there is no cube
 * licence. It also returns true when the model's resolved model server has no cube server. A model
 * whose server cannot be resolved is not made warehouse-only by that last check.
 */
using Autofac.AttributeExtensions;
using ObmeDor.UI.Helper;
using ObmeDor.UI.ModelServers;
using ObmeDor.UI.Resources;
using Pelvazo.Collections;

namespace ObmeDor.UI.Processing;

[SingleInstance(As = new[] { typeof(IWarehouseOnlyModelResourceJudge) })]
public class WarehouseOnlyModelResourceJudge : IWarehouseOnlyModelResourceJudge
{
    private readonly IModelServerResourceResolver modelServerResourceResolver;
    private readonly IHasCubeServerJudge hasCubeServerJudge;
    private readonly ILicensedForCubeJudge licensedForCubeJudge;

    public WarehouseOnlyModelResourceJudge(
        IModelServerResourceResolver modelServerResourceResolver,
        IHasCubeServerJudge hasCubeServerJudge,
        ILicensedForCubeJudge licensedForCubeJudge
    )
    {
        this.modelServerResourceResolver = modelServerResourceResolver;
        this.hasCubeServerJudge = hasCubeServerJudge;
        this.licensedForCubeJudge = licensedForCubeJudge;
    }

    public bool IsWarehouseOnly(IModelResourceBase modelResource)
    {
        // The checks short-circuit in order. A forced flag skips the licence check, and a missing
        // licence skips the server lookup.
        return modelResource.Data.ForceWarehouseOnly ||
               !licensedForCubeJudge.IsLicensedForCube() ||
               modelServerResourceResolver.ResolveFor(modelResource).Match(NoCubeServer, false);
    }

    // Used only when a server was resolved; reports true when that server's cube part has no cube
    // server.
    private bool NoCubeServer(ModellerResource<IModelServer> modelServer) => !hasCubeServerJudge.HasCubeServer(
        modelServer.Data.Cube);
}
