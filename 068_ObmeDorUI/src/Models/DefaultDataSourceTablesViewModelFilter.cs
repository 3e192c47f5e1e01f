/*
 * Default table filter: a table is included only when it is not hidden.
 */
using ObmeDor.Core.Source;
using ObmeDor.UI.Models.Loader;
namespace ObmeDor.UI.Models;

public class DefaultDataSourceTablesViewModelFilter : IDataSourceTablesViewModelFilter
{
    public bool ShouldIncludeTable(ISourceTable sourceTable)
        => !sourceTable.IsHidden;
}
