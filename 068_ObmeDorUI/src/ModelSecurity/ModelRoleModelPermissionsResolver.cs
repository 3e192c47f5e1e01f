/*
 * Turns a model role's permissions into cube dimension permissions, available measure group ids
 * and table permissions. The role cube objects provider maps schema permissions to the dimensions,
 * measure groups and tables the role covers. Dimension data filters are then layered on top, with
 * each filter member rendered as MDX. A named set that cannot be rendered leaves an error string
 * in place of its MDX, so the rest of the build still completes.
 */
using System;
using System.Collections.Generic;
using Autofac.AttributeExtensions;
using System.Diagnostics.CodeAnalysis;
using Pelvazo.Collections;
using Pelvazo.Exceptions;
using Pelvazo.Text;
using ObmeDor.CubeModel;
using ObmeDor.Core.Analytics.CubeModel;
using ObmeDor.Core.Analytics.TabularModel;
using ObmeDor.Core.Security;
using System.Linq;
using ObmeDor.Core.DomainModel;
using GarmeFen.Core.Resources;

namespace ObmeDor.UI.ModelSecurity;

[InstancePerDependency]
public class ModelRoleModelPermissionsResolver : IModelRoleModelPermissionsResolver
{
    public ModelRoleModelPermissionsResolver(
        IRoleCubeObjectsProvider roleCubeObjectsProvider,
        IReadOnlyModel model,
        GarmeFen.Core.Resources.IUserResourceService resourceService,
        Pelvazo.Query.IModelRoleNamedSetMdxGenerator mdxGenerator,
        Serilog.ILogger logger,
        Pelvazo.Web.Core.IThreadWebContext context,
        ITableProvider tableProvider)
    {
        this.roleCubeObjectsProvider = roleCubeObjectsProvider;
        this.model = model;
        this.resourceService = resourceService;
        this.mdxGenerator = mdxGenerator;
        this.logger = logger;
        this.context = context;
        this.tableProvider = tableProvider;
    }

    /// <summary>
    /// Builds the result in three passes over one dictionary keyed by dimension id, where later
    /// passes overwrite earlier entries: deny every listed dimension, allow those in the role's
    /// schema, then replace allowed ones that have a meaningful data filter. Example: dimensions D1
    /// and D2, only D1 in the role, filters on both, gives D1 filtered and D2 denied, because the
    /// D2 filter is skipped.
    /// </summary>
    public IReadOnlyList<ICubeDimensionPermission> DimensionPermissions(IModelRoleModelPermissions modelRoleModelPermissions, IReadOnlyList<CubeDimension> cubeDimensions)
    {
        var dimPermissions = new Dictionary<CubeDimensionId, ICubeDimensionPermission>();
        foreach (var cubeDimension in cubeDimensions)
        {
            dimPermissions[cubeDimension.Id] = new DenyAccessCubeDimensionPermission(cubeDimension.Id);
        }
        // Dimensions in the role are added even when they are absent from cubeDimensions.
        foreach (var cubeDimension in roleCubeObjectsProvider.CubeDimensionsInRole(modelRoleModelPermissions.SchemaPermissions))
        {
            dimPermissions[cubeDimension.Id] = new AllowAccessCubeDimensionPermission(cubeDimension.Id);
        }
        foreach (var dataSecurityFilter in modelRoleModelPermissions.DimensionPermissions)
        {
            var cubeDimensionPermission = dimPermissions.Get(dataSecurityFilter.CubeDimensionId);
            // A filter never grants access; it only narrows a dimension that is already allowed at
            // this point.
            if (cubeDimensionPermission?.AllowAccess == true)
            {
                if (IsMeaningful(dataSecurityFilter.Attribute, dataSecurityFilter.FilterMembers))
                {
                    var permission = CreateDataFilteringPermission(dataSecurityFilter.CubeDimensionId, dataSecurityFilter.Attribute, dataSecurityFilter.FilterMeasures, dataSecurityFilter.FilterMembers);
                    dimPermissions[permission.CubeDimensionId] = permission;
                }
            }
        }
        return dimPermissions.Values.ToArray();
    }

    public IReadOnlyList<MeasureGroupId> AvailableMeasureGroupIds(IModelRoleModelPermissions modelRoleModelPermissions)
    {
        return roleCubeObjectsProvider
            .MeasureGroupsInRole(modelRoleModelPermissions.SchemaPermissions)
            .Select(m => m.Id)
            .ToArray();
    }

    /// <summary>
    /// Role tables come first, each filtered when a DAX filter is keyed to its name and allowed
    /// otherwise; every model table is then appended as denied. DistinctBy keeps the first entry
    /// per name, so tables A, B and C with role tables A and B and a filter on A give A filtered, B
    /// allowed and C denied.
    /// </summary>
    public IReadOnlyList<PelvazoTablePermission> TablePermissions(IModelRoleModelPermissions modelRoleModelPermissions)
    {
        var inRoleTableNames = roleCubeObjectsProvider.TablesInRole(modelRoleModelPermissions.SchemaPermissions);
        // ToDictionary throws if two filter expressions share a table name.
        var filterExpressions = modelRoleModelPermissions.TableFilterExpressions.ToDictionary(t => t.TableName, t => t.DaxFilterExpression);
        return inRoleTableNames
            .Select(tableName => filterExpressions.TryGetValue(tableName, out var filterExpr) ? PelvazoTablePermission.WithFilter(tableName, filterExpr) : PelvazoTablePermission.Allow(tableName))
            .Concat(tableProvider.Tables(model).Select(PelvazoTablePermission.Deny))
            .DistinctBy(t => t.TableName)
            .ToArray();
    }

    /// <summary>
    /// NotNullWhen lets callers pass attribute on as non-null once this returns true; a filter with
    /// no members is not meaningful.
    /// </summary>
    private static bool IsMeaningful([NotNullWhen(true)]ModelRoleDimensionPermissionAttributeInfo? attribute, IReadOnlyList<IModelRoleDimensionPermissionFilter> filterMembers)
    {
        return attribute != null && filterMembers.Any();
    }

    private ICubeDimensionPermission CreateDataFilteringPermission(CubeDimensionId cubeDimensionId, ModelRoleDimensionPermissionAttributeInfo attributeId, bool filterMeasures, IReadOnlyList<IModelRoleDimensionPermissionFilter> filterMembers)
    {
        var filterMembersMdx = ToMdx(filterMembers);
        // Set by a case-sensitive substring search of the produced MDX text, so it also catches
        // the call inside MDX generated from named sets.
        var containsCustomDataPropertiesExpr = filterMembersMdx.Any(memberMdx => memberMdx.Contains("GetCustomDataProperty"));
        return new AllowFilteredAccessCubeDimensionPermission(cubeDimensionId, filterMeasures, attributeId.AttributeId, filterMembersMdx, containsCustomDataPropertiesExpr);
    }

    private IReadOnlyList<string> ToMdx(IReadOnlyList<IModelRoleDimensionPermissionFilter> filterMembers)
    {
        return filterMembers
            .Select(m => m.Match(cubeMember => cubeMember.UniqueName, namedSet => ResolveNamedSetFilterMdx(namedSet)))
            .ToList();
    }

    /// <summary>
    /// Returns generated MDX, or an error string in its place when the resource is missing, the
    /// dimensionality is not singular, or generation throws an exception that AlwaysThrow does not
    /// mark for rethrow.
    /// </summary>
    private string ResolveNamedSetFilterMdx(ModelRoleDimensionPermissionNamedSetFilter namedSetFilter)
    {
        try
        {
            var namedSet = resourceService.GetForRead<Pelvazo.Query.QueryParts.PelvazoNamedSet>(namedSetFilter.NamedSetReference.Id);
            if (namedSet == null)
            {
                return WrapErrorMessage(namedSetFilter, "Named set resource not found");
            }

            // Duplicate dimension names are removed before the check, so repeated entries for one
            // dimension count once.
            if (!namedSet.SetList.Dimensionality.Distinct().IsSingular())
            {
                return WrapErrorMessage(namedSetFilter, "Dimensionality must be singular");
            }

            // The context is disposed when the method returns, after GetMdx has run inside it.
            using var reportContext = context.Context();
            var mdx = mdxGenerator.GetMdx(namedSet);
            return mdx;
        }
        catch (Exception ex) when (!ex.AlwaysThrow())
        {
            logger.Warning(ex, "Error generating cube security MDX from {NamedSet}", namedSetFilter.FriendlyName);
            return WrapErrorMessage(namedSetFilter, ex.Message);
        }
    }

    private static string WrapErrorMessage(ModelRoleDimensionPermissionNamedSetFilter namedSetFilter, string message)
    {
        // Closing brackets in the name and message are doubled so they don't end the outer
        // brackets early; for example, a name Top]Set becomes Top]]Set.
        return $"[Error generating cube security MDX from named set '{namedSetFilter.FriendlyName.EscapeByDoubling("]")}': {message.EscapeByDoubling("]")}]";
    }

    private readonly IRoleCubeObjectsProvider roleCubeObjectsProvider;
    private readonly IReadOnlyModel model;
    private readonly GarmeFen.Core.Resources.IUserResourceService resourceService;
    private readonly Pelvazo.Query.IModelRoleNamedSetMdxGenerator mdxGenerator;
    private readonly Serilog.ILogger logger;
    private readonly Pelvazo.Web.Core.IThreadWebContext context;
    private readonly ITableProvider tableProvider;
}
