/*
 * Asynchronously performs a deep rename of a list of columns within one pipeline.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.Relational;

namespace ObmeDor.UI.Commands.Pipeline.Experimental {
    public interface IDeepRenameColumns {
        Task DeepRename(IPipeline pipeline, IReadOnlyList<ColumnId> columnId);
    }
}
