using System.Collections.Generic;
using System.Linq;

namespace ObmeDor.Core.DomainModel.Pipelines.Indexes;

// Lost constructors of the partial index classes in PipelineIndex.cs, written from their callers
// (UserPipelineIndex chains to the base one; the system index builders in this folder call the
// system index one with and without a type).

public abstract partial class PipelineIndex
{
    protected PipelineIndex(PipelineIndexId id, string name, string description, bool isUnique, PipelineIndexType indexType)
    {
        Id = id;
        Name = name;
        Description = description;
        IsUnique = isUnique;
        IndexType = indexType;
    }
}

public partial class SystemPipelineIndex
{
    /// <summary>
    /// A system index's id comes from its columns (GenerateId), so the same columns give the same id.
    /// </summary>
    public SystemPipelineIndex(string name, string description, bool isUnique, IEnumerable<IPipelineIndexColumn> columns,
        PipelineIndexLocation location, PipelineIndexType indexType = PipelineIndexType.Default)
        : this(columns.ToList(), name, description, isUnique, location, indexType)
    {
    }

    private SystemPipelineIndex(IReadOnlyList<IPipelineIndexColumn> columns, string name, string description, bool isUnique,
        PipelineIndexLocation location, PipelineIndexType indexType)
        : base(GenerateId(columns), name, description, isUnique, indexType)
    {
        Columns = columns;
        Location = location;
    }
}
