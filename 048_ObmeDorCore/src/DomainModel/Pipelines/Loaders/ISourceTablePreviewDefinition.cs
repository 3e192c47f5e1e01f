/*
 * Extends the staging preview definition with the source columns to preview, the materialization
 * schemas, and a mutable loader clause group used as the filter.
 */
using System.Collections.Generic;
using ObmeDor.Core.DomainModel.Pipelines.Results;
using ObmeDor.Core.DomainModel.Pipelines.Filter;
using ObmeDor.Core.DomainModel.Pipelines.Loaders.Filter;
using ObmeDor.Core.Source;

namespace ObmeDor.Core.DomainModel.Pipelines.Loaders
{
    public interface ISourceTablePreviewDefinition : IStagingTablePreviewDefinition
    {
        IReadOnlyList<SourceSchemaColumn> ColumnsToPreview { get; }

        ISourceTableMaterializationSchemas Schemas { get; }

        IMutableClauseGroup<LoaderClause> Filter { get; }
    }
}
