/*
 * Turns a resolved model role into a cube permission that allows read, read source data and read
 * definition. It adds one dimension permission for each entry in the role's cube dimension
 * permissions. The cube dimensions are first indexed by id, so each role entry can be paired with
 * its dimension. The per-dimension generator then builds the attribute rules for that pair.
 */
using System.Collections.Generic;
using System.Linq;
using Autofac.AttributeExtensions;
using ObmeDor.AnalyticEngine.AnalysisServices.CubeModel.Security;
using ObmeDor.CubeModel;
using ObmeDor.Core.Security;

namespace ObmeDor.AnalyticEngine.AnalysisServices.CubeGeneration.Security;

[SingleInstance(As = new[] { typeof(ICubePermissionGenerator) })]
internal class CubePermissionGenerator : ICubePermissionGenerator
{
    private ICubeDimensionPermissionGenerator _cubeDimensionPermissionGenerator;
    private IAnalysisServicesCubeIdentifiersGenerator _identifiersGenerator;

    public CubePermissionGenerator(
        ICubeDimensionPermissionGenerator cubeDimensionPermissionGenerator,
        IAnalysisServicesCubeIdentifiersGenerator identifiersGenerator)
    {
        _cubeDimensionPermissionGenerator = cubeDimensionPermissionGenerator;
        _identifiersGenerator = identifiersGenerator;
    }

    public CubePermission Generate(
        ResolvedModelRole role,
        IReadOnlyList<CubeDimension> cubeDimensions)
    {
        // ToDictionary throws if two cube dimensions share an id. The lookup is keyed by the same
        // id type that the role's permissions refer to.
        var cubeDimensionsLookup = cubeDimensions.ToDictionary(c => c.Id);
        return new CubePermission
        {
            Id = _identifiersGenerator.GenerateCubePermissionId(role),
            Name = _identifiersGenerator.GenerateCubePermissionName(role),
            RoleId = role.Id.ToString(),
            Read = ReadAccess.Allowed,
            ReadSourceData = ReadSourceDataAccess.Allowed,
            ReadDefinition = ReadDefinitionAccess.Allowed,
            DimensionPermissions = CreateCubeDimensionPermissions(
                role,
                cubeDimensionsLookup)
        };
    }

    private CubeDimensionPermission[] CreateCubeDimensionPermissions(
        ResolvedModelRole role,
        IDictionary<CubeDimensionId, CubeDimension> cubeDimensions)
    {
        // Sorting by dimension id keeps the output order stable whatever order the role lists them
        // in. A permission whose id has no matching cube dimension makes the dictionary indexer
        // throw KeyNotFoundException.
        return role.CubeDimensionPermissions
            .OrderBy(c => c.CubeDimensionId)
            .Select(p => _cubeDimensionPermissionGenerator.Generate(p, cubeDimensions[p.CubeDimensionId]))
            .ToArray();
    }
}
