/*
 * Describes a pipeline index. Its id and column list are read-only here, while its name,
 * description, uniqueness and index type can be changed.
 */
namespace ObmeDor.Core.DomainModel.Pipelines.Indexes
{
    using System.Collections.Generic;

    public interface IPipelineIndex
    {
        PipelineIndexId Id { get; }

        string Name { get; set; }

        string Description { get; set; }

        IReadOnlyList<IPipelineIndexColumn> Columns { get; }

        bool IsUnique { get; set; }

        PipelineIndexType IndexType { get; set; }
    }
}
