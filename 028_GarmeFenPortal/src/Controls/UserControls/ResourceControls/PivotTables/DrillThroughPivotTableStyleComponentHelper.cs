/*
 * Reuses the pivot table style lookup but supplies drill-through namespaces for the base and
 * column-header links of each namespace chain.
 */
namespace GarmeFen.Portal.Controls.UserControls.ResourceControls.PivotTables
{
    class DrillThroughPivotTableStyleComponentHelper : PivotTableStyleComponentHelper
    {
        protected override string BaseComponentNamespace
        {
            get { return "Portal.PivotTable.DrillThrough.Base"; }
        }

        protected override string ColumnHeaderNamespace
        {
            get { return "Portal.PivotTable.DrillThrough.Header"; }
        }
    }
}
