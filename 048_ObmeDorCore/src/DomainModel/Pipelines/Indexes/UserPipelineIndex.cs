/*
 * A user-defined index whose columns can be replaced after construction and whose location is
 * always the warehouse. The short constructor makes an enabled, non-unique, default-type index
 * with a null description and no columns.
 */
using System.Collections.Generic;
using System.Linq;

namespace ObmeDor.Core.DomainModel.Pipelines.Indexes;

public class UserPipelineIndex : PipelineIndex, IUserPipelineIndex
{
    private IReadOnlyList<IPipelineIndexColumn> _columns;

    public UserPipelineIndex(PipelineIndexId id, string name)
        : this(id, name, null, true, false, new List<IPipelineIndexColumn>(), PipelineIndexType.Default)
    {
    }

    public UserPipelineIndex(PipelineIndexId id, string name,
        string description, bool enabled, bool unique, IEnumerable<IPipelineIndexColumn> columns,
        PipelineIndexType type)
        : base(id, name, description, unique, type
        )
    {
        Enabled = enabled;
        SetColumns(columns);
    }

    public bool Enabled { get; set; }
    public override IReadOnlyList<IPipelineIndexColumn> Columns => _columns;
    public override PipelineIndexLocation Location => PipelineIndexLocation.Warehouse;

    /// <summary>
    /// Copies the incoming sequence into a new list, so later changes to the caller's collection do
    /// not alter Columns.
    /// </summary>
    public void SetColumns(IEnumerable<IPipelineIndexColumn> columns)
    {
        _columns = columns.ToList();
    }
}
