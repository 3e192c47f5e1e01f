/*
 * Works out which cube dimensions, measure groups and tabular tables a security role can see from
 * its schema permissions. Each method asks the schema pipelines resolver for the role's pipelines
 * and hands them to the matching provider. Dimensions skip the resolver when the role has all
 * access. Measure groups are filtered from the whole model by pipeline id, and tables use the
 * tabular variant of the pipeline lookup.
 */
using System.Collections.Generic;
using System.Linq;
using ObmeDor.Core.Analytics.CubeModel;
using ObmeDor.Core.Analytics.TabularModel;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.Security;
using ObmeDor.CubeModel;

namespace ObmeDor.UI.ModelSecurity;

/// <summary>
/// The cube dimensions, measure groups and tables of the pipelines a role's schema covers (all of
/// them with all access).
/// </summary>
public class RoleCubeObjectsProvider : IRoleCubeObjectsProvider
{
    private readonly IModelRoleSchemaPipelinesResolver schemaPipelinesResolver;
    private readonly IModelCubeDimensionsProvider cubeDimensionsProvider;
    private readonly IMeasureGroupsProvider measureGroupsProvider;
    private readonly ITableProvider tableProvider;
    private readonly IReadOnlyModel model;

    public RoleCubeObjectsProvider(
        IModelRoleSchemaPipelinesResolver schemaPipelinesResolver,
        IModelCubeDimensionsProvider cubeDimensionsProvider,
        IMeasureGroupsProvider measureGroupsProvider,
        ITableProvider tableProvider,
        IReadOnlyModel model)
    {
        this.schemaPipelinesResolver = schemaPipelinesResolver;
        this.cubeDimensionsProvider = cubeDimensionsProvider;
        this.measureGroupsProvider = measureGroupsProvider;
        this.tableProvider = tableProvider;
        this.model = model;
    }

    /// <summary>
    /// AllAccess short-circuits to every dimension, so the resolver is consulted only for
    /// restricted roles.
    /// </summary>
    public IReadOnlyList<CubeDimension> CubeDimensionsInRole(IModelRoleSchemaPermissions roleSchemaPermissions)
        => roleSchemaPermissions.AllAccess
            ? cubeDimensionsProvider.AllCubeDimensions()
            : cubeDimensionsProvider.CubeDimensionsForPipelines(schemaPipelinesResolver.PipelinesInSchema(roleSchemaPermissions));

    public IReadOnlyList<MeasureGroup> MeasureGroupsInRole(IModelRoleSchemaPermissions roleSchemaPermissions)
    {
        // Measure groups of the whole model (named as the model names them), kept for the pipelines in the schema.
        var pipelineIds = schemaPipelinesResolver.PipelinesInSchema(roleSchemaPermissions).Select(p => p.Id).ToHashSet();
        // Membership is tested by pipeline Id against a HashSet, so each group check is constant
        // time, and a schema resolving no pipelines yields an empty list.
        return measureGroupsProvider.MeasureGroups(model)
            .Where(g => pipelineIds.Contains(g.Pipeline.Id))
            .ToList();
    }

    /// <summary>
    /// Uses PipelinesInSchemaForTabular rather than PipelinesInSchema, so the pipeline set behind
    /// tables can differ from the one behind measure groups.
    /// </summary>
    public IReadOnlyList<string> TablesInRole(IModelRoleSchemaPermissions roleSchemaPermissions)
        => tableProvider.TablesInRole(schemaPipelinesResolver.PipelinesInSchemaForTabular(roleSchemaPermissions));
}
