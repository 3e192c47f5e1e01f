/*
 * Table filter for a pipeline's data-source loader. It widens the default filter so that hidden
 * tables still appear when the loader already uses them.
 */
using ObmeDor.Core.Source;
using ObmeDor.UI.Models.Loader;
namespace ObmeDor.UI.Models;

using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Loaders;

public class LoaderDataSourceTablesViewModelFilter : IDataSourceTablesViewModelFilter
{
    private DefaultDataSourceTablesViewModelFilter defaultDataSourceTablesViewModelFilter;
    private IPipeline<IFromDataSourceTableLoader> pipeline;

    public LoaderDataSourceTablesViewModelFilter(DefaultDataSourceTablesViewModelFilter defaultDataSourceTablesViewModelFilter, IPipeline<IFromDataSourceTableLoader> pipeline)
    {
        this.defaultDataSourceTablesViewModelFilter = defaultDataSourceTablesViewModelFilter;
        this.pipeline = pipeline;
    }

    /// <summary>
    /// A table is included if it is visible, is the loader's primary source table, or is in its
    /// explicit additional selection. The checks stop at the first true one, and the loader is read
    /// from the pipeline on each call.
    /// </summary>
    public bool ShouldIncludeTable(ISourceTable sourceTable)
        => defaultDataSourceTablesViewModelFilter.ShouldIncludeTable(sourceTable) ||
           sourceTable.TableId == pipeline.Loader.PrimarySourceTable ||
           MatchesAdditionalSourceTable(sourceTable);

    private bool MatchesAdditionalSourceTable(ISourceTable sourceTable) => pipeline.Loader.AdditionalSourceTables.ExplicitTableSelection.Any(id => sourceTable.TableId == id);
}
