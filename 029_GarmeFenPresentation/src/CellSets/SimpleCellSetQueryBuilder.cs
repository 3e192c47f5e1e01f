using Autofac.AttributeExtensions;
using System;
using System.Linq;
using Pelvazo.Attributes;
using Pelvazo.Collections;
using Pelvazo.Query;
using Pelvazo.Query.Connections;
using Pelvazo.Query.CubeModel;
using Pelvazo.Query.QueryParts;
using GarmeFen.Core.Resources;
using GarmeFen.Core.Security;
using GarmeFen.Resources.CellSets;
using GarmeFen.Resources.Query.QueryBuilders;
using GarmeFen.Resources.Slicers;

namespace GarmeFen.Presentation.CellSets;

/// <summary>
/// A query builder that takes a high-level specification of a cell set query and produces a
/// complete <see cref="Analysis"/> object with all the query components added.
/// </summary>
[InstancePerDependency(As = [typeof(ISimpleCellSetQueryBuilder)])]
public class SimpleCellSetQueryBuilder(ICellSetConnectionResolver connectionResolver,
                                       ISimpleCellSetFunctions cellSetFunctions,
                                       IUserResourceService resources) : ISimpleCellSetQueryBuilder
{
    private readonly ICellSetConnectionResolver _connectionResolver = connectionResolver;
    private readonly ISimpleCellSetFunctions _cellSetFunctions = cellSetFunctions;
    private readonly IUserResourceService _resources = resources;

    /// <inheritdoc />
    public Analysis BuildQuery(CellSetQuery request, IOrganizationScopedProfile userProfile)
    {
        // The default analysis is created for the user's profile; the name and connection must be
        // set before the cube definition is looked up from that connection.
        var analysis = (Analysis)Resource.CreateDefault(typeof(Analysis), userProfile, null);
        analysis.Name = new(request.ResourceName);
        analysis.Connection = _connectionResolver.ResolveConnection(request.Connection);

        var cubeDef = CubeDefinitionFactory.GetCubeDef(analysis.Connection);
        // With no cube definition, the analysis is returned with only its name and connection set,
        // and no axes, filters or slicers are added, so a request with an unknown cube does not
        // report errors.
        if (cubeDef != null)
        {
            var queryBuilder = new AnalysisQueryBuilder(analysis.Query, analysis.Connection);
            // The slicer builder works from the slicers' available set query for this connection
            // key, which is why the connection has to be resolved first.
            var slicerBuilder = new SlicerQueryBuilder(analysis.Slicers.GetAvailableSetQuery(analysis.Connection.Key()), analysis.Connection);

            // We set up filters first so those dimensions get excluded in the axes available set queries
            AddFiltersAndSlicers(analysis, queryBuilder, slicerBuilder, cubeDef, request.Filters);
            queryBuilder.AddToSetList(analysis.Query.ColumnsAxis.Sets, BuildSetList(request.Columns, cubeDef), -1);
            queryBuilder.AddToSetList(analysis.Query.RowsAxis.Sets, BuildSetList(request.Rows, cubeDef), -1);
        }

        return analysis;
    }

    private void AddFiltersAndSlicers(Analysis analysis, AnalysisQueryBuilder queryBuilder, SlicerQueryBuilder slicerBuilder,
                                      ICubeDefinition cubeDef, CellSetFilter[] filters)
    {
        // Filter-type entries go to the analysis filters for this connection; every other type
        // becomes a slicer layer. Slice group types are set in the later loop.
        foreach (var filter in filters)
        {
            if (filter.Type == CellSetFilterType.Filter)
                queryBuilder.AddToSetList(analysis.Filters.ForConnection(analysis.Connection), BuildSetList(filter.Sets, cubeDef), -1);
            else
                slicerBuilder.AddLayerSets(BuildSetList(filter.Sets, cubeDef), -1);
        }

        //The two reasons this is here in the first place: 1)Defensive drag along maintenance of SliceGroups as each resource update (even 
        //though it's checked against cube def type already so nothing should break at all) and, more importantly, 2)When slicing by a dimension
        //in the axis, to indicate the correct "IncludeMembers" and "AllowMultipleSelection" flags.
        analysis.Slicers.UpdateAvailableSliceGroups([analysis.Connection]);

        // Runs as a second pass after UpdateAvailableSliceGroups, so that a slice group exists for
        // every filter dimensionality before its type is changed. Plain Filter entries also pass
        // through here, map to None and are skipped, since they are not slicers.
        foreach (var filter in filters)
        {
            var type = filter.Type switch
            {
                CellSetFilterType.SingleSelect => SliceGroupTypes.SingleSelect,
                CellSetFilterType.MultiSelect => SliceGroupTypes.MultiSelect,
                CellSetFilterType.TimeContext => SliceGroupTypes.TimeContext,
                CellSetFilterType.DateRange => SliceGroupTypes.DateRange,
                // This is a strange one, but it's the simplest way of handling this use case.  Essentially, exclusion from axes is represented by
                // being visible and having the inline filtering types.  That allows dynamic changes to axes in UI with lossless round-trip to the
                // resource.  By declining to visualize the dimension, we elide both of those functions, which is ideal since this is done at
                // resource definition, and is unlikely to get round-tripped.
                CellSetFilterType.Hidden => SliceGroupTypes.None,
                CellSetFilterType.Filter => SliceGroupTypes.None,
                _ => throw new ArgumentException($"Unsupported filter type {filter.Type}.", nameof(filter))
            };
            // Hidden maps to None and is skipped, leaving the slice group with whatever type
            // UpdateAvailableSliceGroups gave it.
            if (type != SliceGroupTypes.None)
                _ = analysis.Slicers.ChangeSliceGroupType(analysis.Connection, filter.Dimensionality, type);
        }
    }

    private SetList BuildSetList(QueryElement[] elements, ICubeDefinition cubeDef)
    {
        // Each element becomes one set; sets are then grouped by dimensionality and flattened, so
        // elements on the same dimensionality end up next to each other in the set list, not in
        // input order.
        return new([.. QueryPart.GroupByDimensionality(elements.Select(p => BuildSet(p, cubeDef))).Flatten()]);
    }

    private ISet BuildSet(QueryElement element, ICubeDefinition cubeDef)
    {
        // The checks run in a fixed order, so an element that fills several properties is built
        // only from the first match: Member, then Level, MeasureGroup, Measure, CalcMember,
        // NamedSet, Function. If none match, including a null element, the exception below is
        // thrown.
        if (element is ({ Member: string memberUn } and var mq))
            return BuildMember(memberUn, mq.Caption, cubeDef).ToSet();
        else if (element is ({ Level: string levelUn } and var lq))
            return BuildLevel(levelUn, lq.Caption, cubeDef);
        else if (element is ({ MeasureGroup: string mgName } and var mgq))
            return BuildMeasureGroup(mgName, mgq.Caption, cubeDef);
        else if (element is ({ Measure: string measureUn } and var q))
            return BuildMeasure(measureUn, q.Caption, cubeDef).ToSet();
        else if (element is ({ CalcMember: Guid calcMemberId } and var cmq))
            return BuildCalcMember(calcMemberId, cmq.Caption).ToSet();
        else if (element is ({ NamedSet: Guid namedSetId } and var nsq))
            return BuildNamedSet(namedSetId, nsq.Caption);
        else if (element is ({ Function: QueryFunction function } and var fq))
            return BuildFunction(function, fq.Caption, cubeDef).ToSet();
        // The first message carries the raw element for logs; the second is the user-facing text,
        // which uses the caption or an "unknown" label when there is no caption.
        throw new SimpleQueryBuilderException($"QueryElement cannot be converted to a set: {element}",
            string.Format(CellSetPresentationText.Error_InvalidQueryElement, element?.Caption ?? QueryText.Label_Unknown));
    }

    private TypedTemplateInstance BuildFunction(QueryFunction function, string? caption, ICubeDefinition cubeDef)
    {
        var instance = _cellSetFunctions.CreateTemplateInstance(function) ??
            throw new SimpleQueryBuilderException("Missing function: " + function.Id,
                string.Format(CellSetPresentationText.Error_UnsupportedFunction, function.Id, caption ?? function.Id));

        // result and instance are the same object, so argument values set on instance are part of
        // what is returned.
        var result = instance;
        if (caption != null)
            result.Name = new(caption);
        foreach (var kv in function.Args)
        {
            // Arguments whose key is not an ExpressionTemplateField on the instance are ignored
            // without any error.
            if (instance.Fields.Get(kv.Key) is ExpressionTemplateField fi)
            {
                // Every component field type except SetComponent needs exactly one element in the
                // argument array. Members and measures passed to a ComponentSet are wrapped as a
                // single MDX formula member. Any other shape or count throws.
                object? instanceValue = (fi.FieldType, kv.Value) switch
                {
                    (FieldType.ComponentSet, [ ({ Member: string memberUn } and var q) ]) =>
                        BuildFormulaMember(BuildMember(memberUn, q.Caption, cubeDef)),
                    (FieldType.ComponentSet, [ ({ Measure: string measureUn } and var q) ]) =>
                        BuildFormulaMember(BuildMeasure(measureUn, q.Caption, cubeDef)),
                    (FieldType.LevelComponent, [ ({ Level: string levelCode } and var q) ]) =>
                        BuildLevel(levelCode, q.Caption, cubeDef),
                    (FieldType.MemberComponent, [ ({ Member: string memberUn } and var q) ]) =>
                        BuildMember(memberUn, q.Caption, cubeDef),
                    (FieldType.SetComponent, QueryElement[] setComps) =>
                        BuildSetList(setComps, cubeDef),
                    (FieldType.Scalar, [ { String: string lit } ]) => lit,
                    (FieldType.Scalar, [ { Number: double lit } ]) => lit,
                    _ => throw new SimpleQueryBuilderException($"Unsupported field type {fi.FieldType} for field {kv.Key}",
                        string.Format(CellSetPresentationText.Error_UnsupportedFunction, function.Id, caption ?? function.Id)),
                };

                instance.SetInstanceValue(kv.Key, instanceValue);
            }
        }

        return result;
    }

    private static FormulaMember BuildFormulaMember(IQueryPart formulaComponent)
    {
        return new FormulaMember(FormulaType.MDX, [formulaComponent]);
    }

    private static Level BuildLevel(string levelUn, string? caption, ICubeDefinition cubeDef)
    {
        // Each cube lookup returns a new query part built only from the definition's unique names.
        // A missing item throws, and the error message shows the caption, or the requested name
        // when there is no caption.
        return cubeDef.GetLevel(levelUn) is { } level ?
            new(level.UniqueName, level.HierarchyUniqueName) :
            throw new SimpleQueryBuilderException("Missing level: " + levelUn,
                string.Format(CellSetPresentationText.Error_MissingLevel, caption ?? levelUn));
    }

    private static MeasureGroup BuildMeasureGroup(string measureGroupName, string? caption, ICubeDefinition cubeDef)
    {
        return cubeDef.GetMeasureGroup(measureGroupName) is { } measureGroup ?
            new(measureGroup.UniqueName) :
            throw new SimpleQueryBuilderException("Missing measure group: " + measureGroupName,
                string.Format(CellSetPresentationText.Error_MissingMeasureGroup, caption ?? measureGroupName));
    }

    private static Measure BuildMeasure(string measureUn, string? caption, ICubeDefinition cubeDef)
    {
        return cubeDef.GetMeasure(measureUn) is { } measure ?
            new(measure.UniqueName) :
            throw new SimpleQueryBuilderException("Missing measure: " + measureUn,
                string.Format(CellSetPresentationText.Error_MissingMeasure, caption ?? measureUn));
    }

    private static Member BuildMember(string memberUn, string? caption, ICubeDefinition cubeDef)
    {
        return cubeDef.GetMember(memberUn) is { } member ?
            new(member.UniqueName, member.Hierarchy) :
            throw new SimpleQueryBuilderException("Missing member: " + memberUn,
                string.Format(CellSetPresentationText.Error_MissingMember, caption ?? memberUn));
    }

    private PelvazoCalculatedMemberInstance BuildCalcMember(Guid calcMemberId, string? caption)
    {
        // Calculated members and named sets are checked only for existence through the user
        // resource service and are stored as references by id, not as copies. The error text uses
        // the caption, since the id is not readable to users.
        if (!_resources.ResourceExists(calcMemberId))
            throw new SimpleQueryBuilderException($"Missing calculated member: {calcMemberId}",
                string.Format(CellSetPresentationText.Error_MissingCalcMember, caption ?? QueryText.Label_Unknown));

        return new PelvazoCalculatedMemberInstance(new ResourceReference<PelvazoCalculatedMember>(calcMemberId));
    }

    private PelvazoNamedSetInstance BuildNamedSet(Guid namedSetId, string? caption)
    {
        if (!_resources.ResourceExists(namedSetId))
            throw new SimpleQueryBuilderException($"Missing named set: {namedSetId}",
                string.Format(CellSetPresentationText.Error_MissingNamedSet, caption ?? QueryText.Label_Unknown));

        return new PelvazoNamedSetInstance(new ResourceReference<PelvazoNamedSet>(namedSetId));
    }
}
