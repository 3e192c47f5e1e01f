using Autofac.AttributeExtensions;
using GarmeFen.Core.Resources;
using GarmeFen.Core.Security;
using ObmeDor.UI.Helper;
using ICubeObjectToModellerResourceLocator = Pelvazo.Query.ICubeObjectToModellerResourceLocator;
using UserCubeObjectToModellerResourceLocator = Pelvazo.Query.ModelLinking.ICubeObjectToModellerResourceLocator;

namespace ObmeDor.UI.Resources;

/// <summary>
/// The user-less locator the Web Forms dimension tree links through: the modeller's locator, as the current user.
/// The pipeline lookups take the model resource's id, so its model id is read from that resource's properties first;
/// a model resource the user cannot see gives null, as the modeller's locator does.
/// </summary>
[InstancePerDependency(As = new[] { typeof(ICubeObjectToModellerResourceLocator) })]
public class CurrentUserCubeObjectToModellerResourceLocator : ICubeObjectToModellerResourceLocator
{
    private readonly UserCubeObjectToModellerResourceLocator _locator;
    private readonly ISecureResourceService _secureResourceService;
    private readonly IUserProvider _userProvider;

    public CurrentUserCubeObjectToModellerResourceLocator(UserCubeObjectToModellerResourceLocator locator, ISecureResourceService secureResourceService, IUserProvider userProvider)
    {
        _locator = locator;
        _secureResourceService = secureResourceService;
        _userProvider = userProvider;
    }

    public Guid? GetModelResourceIdForModelId(Guid modelId) => _locator.GetModelResourceForModel(modelId, _userProvider.User);

    public Guid? GetPipelineResourceIdForMeasureGroupCubeIdentifier(Guid modelResourceId, string measureGroupCubeIdentifier) =>
        ModelId(modelResourceId) is { } modelId ? _locator.GetPipelineResourceIdForMeasureGroupCubeIdentifier(modelId, measureGroupCubeIdentifier, _userProvider.User) : null;

    public Guid? GetPipelineResourceIdForDimensionCubeIdentifier(Guid modelResourceId, string dimensionCubeIdentifier) =>
        ModelId(modelResourceId) is { } modelId ? _locator.GetPipelineResourceIdForDimensionCubeIdentifier(modelId, dimensionCubeIdentifier, _userProvider.User) : null;

    private Guid? ModelId(Guid modelResourceId) =>
        _secureResourceService.GetResourceProperties(modelResourceId, _userProvider.User)?.ExtendedProperties.OfTypeOrDefault<ModelResourceProperties>()?.ModelId;
}
