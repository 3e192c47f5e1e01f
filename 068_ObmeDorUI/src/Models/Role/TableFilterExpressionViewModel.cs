/*
 * Exposes a role's table filter to the UI as a table name and its DAX filter expression, both read
 * from the wrapped filter on every access.
 */
using Pelvazo.Attributes;
using ObmeDor.Core.Security;

namespace ObmeDor.UI.Models.Role;

[UsedInTypeScript]
public class TableFilterExpressionViewModel
{
    private TableFilterExpression _tableFilterExpression;

    public TableFilterExpressionViewModel(TableFilterExpression tableFilterExpression)
    {
        _tableFilterExpression = tableFilterExpression;
    }

    public string TableName => _tableFilterExpression.TableName;

    public string DaxFilterExpression => _tableFilterExpression.DaxFilterExpression;
}
