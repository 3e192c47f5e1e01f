/*
 * Defines the common shape of a pipeline index. The abstract base holds the id, name, description,
 * uniqueness and index type, and leaves the columns and location to subclasses such as the system
 * variant here.
 */
using System.Collections.Generic;
using System.Linq;
using Pelvazo.Primitives;
using Pelvazo.Text;

namespace ObmeDor.Core.DomainModel.Pipelines.Indexes;

public partial class SystemPipelineIndex : PipelineIndex, ISystemPipelineIndex
{
    public override IReadOnlyList<IPipelineIndexColumn> Columns { get; }

    public override PipelineIndexLocation Location { get; }

    /// <summary>
    /// The id text is "Columns: " followed by the column database names joined with CRLF, so it
    /// depends only on those names and their order.
    /// </summary>
    private static PipelineIndexId GenerateId(IEnumerable<IPipelineIndexColumn> columns)
    {
        return new PipelineIndexId("Columns: " + columns.Join("\r\n", c => (string)c.Column.DatabaseName));
    }
}

public abstract partial class PipelineIndex : IPipelineIndex
{
    public abstract IReadOnlyList<IPipelineIndexColumn> Columns { get; }

    public abstract PipelineIndexLocation Location { get; }

    public PipelineIndexId Id { get; }
    public string Name { get; set; }
    public string Description { get; set; }
    public bool IsUnique { get; set; }
    public PipelineIndexType IndexType { get; set; }
}

public class PipelineIndexId : TypedString
{
    public PipelineIndexId(string value) : base(value)
    {
    }
}
