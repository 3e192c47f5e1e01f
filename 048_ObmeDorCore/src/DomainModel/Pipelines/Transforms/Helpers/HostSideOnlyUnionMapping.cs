/*
 * Maps one union input column onto an output column and keeps the input column id alongside the
 * update options or display name it passes to the base. When built from options, the output and
 * input ids start equal. CloneWithNewInColumnId builds a new mapping in which both ids are
 * replaced by the given id and this mapping's options are reused. GetInputColumn looks up the
 * input id in a schema.
 */
namespace ObmeDor.Core.DomainModel.Pipelines.Transforms.Helpers;

using System;

using ObmeDor.Core.Relational;
using ObmeDor.Core.DomainModel.Pipelines.Results;
using Pelvazo.Utilities;

public class HostSideOnlyUnionMapping : UpdatingOutputColumnSettings, IHostSideOnlyUnionMapping
{
    public HostSideOnlyUnionMapping(ColumnId inColumnId)
        : this(inColumnId, new ColumnUpdateOptions())
    {
    }

    public HostSideOnlyUnionMapping(ColumnId inColumnId, DisplayName name)
        : base(name, inColumnId)
    {
        this.InColumnId = inColumnId ?? throw new ArgumentNullException(nameof(inColumnId));
    }

    public HostSideOnlyUnionMapping(ColumnId inColumnId, ColumnUpdateOptions options)
        : this(inColumnId, inColumnId, options)
    {
        // The chained constructors run before this check, so a null id has already reached the
        // base constructor when it throws.
        if (inColumnId == null)
        {
            throw new ArgumentNullException(nameof(inColumnId));
        }
    }

    private HostSideOnlyUnionMapping(ColumnId columnId, ColumnId inColumnId, ColumnUpdateOptions options)
        : base(options, columnId)
    {
        this.InColumnId = inColumnId;
    }

    public ColumnId InColumnId { get; }

    public IColumn GetInputColumn(IPipelineTableSchema schema)
    {
        return this.InColumnId.Safe(id => schema[id]);
    }

    public IHostSideOnlyUnionMapping CloneWithNewInColumnId(ColumnId columnId)
    {
        return new HostSideOnlyUnionMapping(columnId, columnId, this.ColumnUpdateOptions);
    }
}
