/*
 * Adds an extension that sorts column view models by name. OrderBy is stable, so equal names keep
 * their input order.
 */
using System.Collections.Generic;
using System.Linq;

using ObmeDor.Core.Relational;

namespace ObmeDor.UI.Models.Step;

public static class ColumnViewModelHelper
{
    public static IOrderedEnumerable<T> Ordered<T>(this IEnumerable<T> columns) where T: IColumnViewModel
    {
        return columns.OrderBy(c => c.Name);
    }
}
