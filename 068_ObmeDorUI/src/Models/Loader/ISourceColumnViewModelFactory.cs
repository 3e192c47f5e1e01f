/*
 * Builds column view models either from relational columns in the context of a pipeline, or from
 * source schema columns alone.
 */
using System.Collections.Generic;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.Relational;
using ObmeDor.Core.Source;
using ObmeDor.UI.Models.Step;

namespace ObmeDor.UI.Models.Loader
{
    public interface ISourceColumnViewModelFactory
    {
        IEnumerable<IColumnViewModel> Build(IEnumerable<IColumn> columns, IPipeline pipeline);
        IEnumerable<IColumnViewModel> Build(IEnumerable<SourceSchemaColumn> columns);
    }
}
