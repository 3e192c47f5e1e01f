/*
 * Selects the model's pipelines whose generated dimension id belongs to a dimension that the
 * role's permissions mark for measure filtering. Permissions are matched to cube dimensions by
 * cube dimension id, and each pipeline is compared through the injected identifier generator.
 */
using ObmeDor.Core.Analytics.CubeModel;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.Security;
namespace ObmeDor.Core.DomainModel.Validation.Pipeline;
#nullable enable

[SingleInstance(As = new[] { typeof(IMeasureFilteredDimensionPipelinesProvider) })]
public class MeasureFilteredDimensionPipelinesProvider : IMeasureFilteredDimensionPipelinesProvider
{
    private readonly ICubeModelIdentifiersGenerator _cubeModelIdentifiersGenerator;

    public MeasureFilteredDimensionPipelinesProvider(ICubeModelIdentifiersGenerator cubeModelIdentifiersGenerator)
    {
        _cubeModelIdentifiersGenerator = cubeModelIdentifiersGenerator;
    }

    public IEnumerable<IPipeline> GetMeasureFilteredDimensionPipelines
    (
        IReadOnlyModel model,
        IModelRole modelRole,
        IModelCubeDimensionsProvider modelCubeDimensionsProvider
    )
    {
        var dimensionPermissions = modelRole.Permissions.DimensionPermissions.Where(dp => dp.FilterMeasures);
        var cubeDimensions = modelCubeDimensionsProvider.AllCubeDimensions();
        // An inner join: permissions whose cube dimension id matches no cube dimension are
        // dropped, and the hash set collapses duplicate dimension ids when several cube dimensions
        // share one dimension.
        var measureFilteredDimensions = dimensionPermissions.Join
        (
            cubeDimensions,
            mfcd => mfcd.CubeDimensionId,
            mcd => mcd.Id,
            (mfcd, mcd) => mcd.Dimension.Id
        ).ToHashSet();
        return model.AllPipelines.Where(p => measureFilteredDimensions.Contains(_cubeModelIdentifiersGenerator.GenerateDimensionId(p)));
    }
}
