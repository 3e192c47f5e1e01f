/*
 * Script bundles a print page needs, each a separate bit so they combine with |; for example
 * MicroChart | Chart is 2 + 16 = 18, and None is 0.
 */
using System;

namespace GarmeFen.Portal.Printing.HtmlFragment.Scripts
{
    [Flags]
    public enum PrintScriptBundles
    {
        None = 0,
        ThemeManagerDependency = 1,
        MicroChart = 2,
        DashboardCellAlignment = 4,
        Pagination = 8,
        Chart = 16,
        Error = 32
    }
}
