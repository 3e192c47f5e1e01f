/*
 * Declares asynchronous, cancellable source lookup imports for a pipeline. One method imports all
 * of them; the other imports only those tied to a read-only list of column ids.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using ObmeDor.Core.Relational;

namespace ObmeDor.Core.DomainModel.Pipelines.Updaters;

public interface ISourceLookupsImporter
{
    Task ImportAll(IPipeline pipeline, CancellationToken cancellationToken);
    Task ImportForColumns(IPipeline pipeline, IReadOnlyList<ColumnId> columnIds, CancellationToken cancellationToken);
}
