using System.Collections.Generic;
using ObmeDor.Core.DomainModel.Pipelines.Loaders;
using ObmeDor.Core.Relational;

namespace ObmeDor.Core.DomainModel.Pipelines;

// Queries could have duplicate, or weird column names, so we need to clean those up before storing them or operating on them
public interface IFromDataSourceTableLoaderColumnNameSanitizer
{
    /// <summary>
    /// Previous database names keyed by column id let renamed columns keep earlier names.
    /// </summary>
    void SanitizeColumnNames(
        IPipeline<IFromDataSourceTableLoader> pipeline,
        IDictionary<ColumnId, IDatabaseObjectName> previousDatabaseObjectNames);
}
