/*
 * Asynchronously purges unused columns of a pipeline, given a read-only list of column ids.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.Relational;

namespace ObmeDor.UI.Commands.Pipeline.Experimental {
    public interface IPurgeUnusedColumns {
        Task Purge(IPipeline pipeline, IReadOnlyList<ColumnId> columnId);
    }
}
