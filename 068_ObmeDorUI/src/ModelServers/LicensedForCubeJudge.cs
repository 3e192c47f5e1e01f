/*
 * Reports whether the licence provider grants the feature named by the string
 * ResourceDesignPermissionAction.Cube, asking the provider again on each call.
 */
using Autofac.AttributeExtensions;
using GarmeFen.Licensing;

namespace ObmeDor.UI.ModelServers;

[SingleInstance(As = new[] { typeof(ILicensedForCubeJudge) })]
public class LicensedForCubeJudge : ILicensedForCubeJudge
{
    private readonly ILicensedFeaturesProvider _licensedFeatures;

    public LicensedForCubeJudge(ILicensedFeaturesProvider licensedFeatures)
    {
        _licensedFeatures = licensedFeatures;
    }

    public bool IsLicensedForCube()
        => _licensedFeatures.IsLicensed("ResourceDesignPermissionAction.Cube");
}
