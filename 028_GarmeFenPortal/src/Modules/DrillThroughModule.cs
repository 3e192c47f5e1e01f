/*
 * Extends the cell set module for drill-through resources. Only the view configuration changes;
 * print and constrained view registrations are inherited as they are.
 */
using GarmeFen.Portal.Controls.UserControls.ResourceControls.DrillThroughCellSets;
using GarmeFen.Portal.Models;
using GarmeFen.Portal.Printing.Resources.CellSets;
using Pelvazo.DependencyInjection;
using GarmeFen.Portal.Controls.UserControls.ResourceControls.CellSets;
using Pelvazo.Web.Core.Resources;

namespace GarmeFen.Portal.Modules
{
    public class DrillThroughModule : CellSetModule
    {     
        public override void ConfigureForView(ContainerBuilder builder)
        {
            // Runs first, so every cell set view service is already present before the three
            // drill-through services are added.
            base.ConfigureForView(builder);
            builder.RegisterType<DrillThroughViewInfo>()
            .As<IResourceViewInfo>();
            builder
                .RegisterType<DrillThroughRenderedPivotTableFactory>()
                .As<IRenderedPivotTableFactory>();
            builder
                .RegisterType<DrillThroughContextActionProvider>()
                .As<ICellSetContextActionProvider>();
        }
    }
}
