using System.Collections.Generic;
using System.Linq;
using Autofac.AttributeExtensions;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.Relational;
using ObmeDor.Core.Source;
using ObmeDor.UI.Models.Step;

namespace ObmeDor.UI.Models.Loader
{
    /// <summary>
    /// The loader page's source and staging columns: a pipeline column through the column view model factory (whether
    /// it is a system column depends on the pipeline's loader); a source table's column under its source name as id.
    /// </summary>
    [SingleInstance(As = new[] { typeof(ISourceColumnViewModelFactory) })]
    public class SourceColumnViewModelFactory : ISourceColumnViewModelFactory
    {
        private readonly IColumnViewModelFactory _columnViewModelFactory;

        public SourceColumnViewModelFactory(IColumnViewModelFactory columnViewModelFactory)
        {
            _columnViewModelFactory = columnViewModelFactory;
        }

        public IEnumerable<IColumnViewModel> Build(IEnumerable<IColumn> columns, IPipeline pipeline)
        {
            return columns.Select(c => _columnViewModelFactory.Build(c, pipeline)).ToList();
        }

        public IEnumerable<IColumnViewModel> Build(IEnumerable<SourceSchemaColumn> columns)
        {
            return columns.Select(c => (IColumnViewModel)new ColumnViewModel(new ColumnId(c.Name), c)).ToList();
        }
    }
}
