/*
 * Predicate deciding whether a source table goes into the view model.
 */
using ObmeDor.Core.Source;

namespace ObmeDor.UI.Models.Loader
{
    public interface IDataSourceTablesViewModelFilter
    {
        bool ShouldIncludeTable(ISourceTable sourceTable);
    }
}
