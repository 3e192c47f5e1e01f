/*
 * Configures the view container for analysis resources by taking the cell set registrations and
 * adding analysis-specific view info, a rendered pivot table factory and a context action
 * provider.
 */
namespace GarmeFen.Portal.Modules
{
    using GarmeFen.Portal.Controls.UserControls.ResourceControls.CellSets;
    using GarmeFen.Portal.Models;
    using GarmeFen.Portal.Printing.Resources.CellSets;
    using Pelvazo.DependencyInjection;

    public class AnalysisModule : CellSetModule
    {
        public override void ConfigureForView(ContainerBuilder builder)
        {
            // Base registrations are made first, so these are added after them.
            base.ConfigureForView(builder);

            builder.RegisterType<AnalysisViewInfo>().As<Pelvazo.Web.Core.Resources.IResourceViewInfo>();
            builder.RegisterType<AnalysisRenderedPivotTableFactory>().As<IRenderedPivotTableFactory>();
            builder.RegisterType<AnalysisContextActionProvider>().As<ICellSetContextActionProvider>();
        }
    }
}
