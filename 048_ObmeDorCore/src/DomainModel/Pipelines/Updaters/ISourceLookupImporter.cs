/*
 * Declares an asynchronous, cancellable import of one SourceLookup into a pipeline whose loader is
 * typed as IFromDataSourceTableLoader. By its name, the import depends on whether the lookup
 * relates to the given read-only list of column ids.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using ObmeDor.Core.DomainModel.Pipelines.Loaders;
using ObmeDor.Core.Relational;
using ObmeDor.DataSource.Schema;

namespace ObmeDor.Core.DomainModel.Pipelines.Updaters;

public interface ISourceLookupImporter
{
    Task ImportIfRelatedToColumns(
        IPipeline<IFromDataSourceTableLoader> pipeline,
        IReadOnlyList<ColumnId> columnIds,
        SourceLookup sourceLookup,
        CancellationToken cancellationToken);
}
