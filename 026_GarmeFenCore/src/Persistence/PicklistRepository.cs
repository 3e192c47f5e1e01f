using System;
using System.Collections.Generic;
using System.Linq;
using GarmeFen.Core.Persistence.Sql;

namespace GarmeFen.Core.Persistence;

/// <summary>
/// The picklist members of a model's picklist pipelines in the PicklistStore table, one row per member (written from
/// its callers, the modeller's PicklistController, picklist rules and member refresher; its sibling over the EnumStore
/// table is EnumRepository).
/// </summary>
public class PicklistRepository : IPicklistRepository
{
    private readonly ZentaRelConnector _zentaRelConnector;

    public PicklistRepository(ZentaRelConnector sqlConnector)
    {
        _zentaRelConnector = sqlConnector;
    }

    /// <summary>
    /// One picklist per source pipeline that has rows under this model.
    /// </summary>
    public IReadOnlyList<UserPicklist> GetPicklists(Guid modelResourceId)
    {
        using var context = _zentaRelConnector.FetchContext();
        return context.PicklistStores
            .Where(row => row.ModelResourceId == modelResourceId)
            .ToList()
            .GroupBy(row => row.SourcePipelineId)
            .Select(rows => CreatePicklist(rows.Key, rows.ToList()))
            .ToList();
    }

    /// <summary>
    /// Null when the pipeline has no stored members under this model.
    /// </summary>
    public UserPicklist GetPicklist(Guid sourcePipelineId, Guid modelResourceId)
    {
        using var context = _zentaRelConnector.FetchContext();
        var rows = context.PicklistStores.Where(row => row.SourcePipelineId == sourcePipelineId && row.ModelResourceId == modelResourceId).ToList();
        return rows.Count == 0 ? null : CreatePicklist(sourcePipelineId, rows);
    }

    /// <summary>
    /// Replaces the pipeline's stored members under this model with the picklist's.
    /// </summary>
    public void UpdatePicklist(Guid modelId, UserPicklist userPicklist)
    {
        using var context = _zentaRelConnector.FetchContext();
        context.PicklistStores.DeleteAllOnSubmit(context.PicklistStores.Where(row => row.SourcePipelineId == userPicklist.SourcePipelineId && row.ModelResourceId == modelId));
        context.PicklistStores.InsertAllOnSubmit(userPicklist.Members.Select(member => new PicklistStore
        {
            SourcePipelineId = userPicklist.SourcePipelineId,
            PicklistDataType = userPicklist.Kind.ToString(),
            PicklistValue = member.Value,
            PicklistCaption = member.Caption,
            ModelResourceId = modelId
        }));
        context.SubmitChanges();
    }

    // Every row of a pipeline carries the same data type: mixed types make Single throw.
    private static UserPicklist CreatePicklist(Guid sourcePipelineId, IReadOnlyList<PicklistStore> rows) => new()
    {
        SourcePipelineId = sourcePipelineId,
        Kind = rows.Select(row => (PicklistKind)Enum.Parse(typeof(PicklistKind), row.PicklistDataType)).Distinct().Single(),
        Members = rows.Select(row => new PicklistMember { Value = row.PicklistValue, Caption = row.PicklistCaption }).ToList()
    };
}
