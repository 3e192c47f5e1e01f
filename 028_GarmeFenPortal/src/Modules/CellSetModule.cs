/*
 * Wires up the containers that show, print and render a cell set resource in a constrained view.
 * ConfigureForView turns members of the resolved CellSetResource and CellSetResourceViewState into
 * services of their own, and adds two decorated service chains. ConfigureForPrint adds the HTML
 * printers, pivot table measuring and snapshot providers. ConfigureForConstrainedView swaps in
 * first-page snapshots, dashboard chart sizing and a constrained printer. Each method only adds
 * registrations to the builder it is handed.
 */
using GarmeFen.Portal.Controls.UserControls.ResourceControls;
using GarmeFen.Portal.Controls.UserControls.ResourceControls.CellSets;
using GarmeFen.Portal.Controls.UserControls.ResourceControls.PivotTables;
using GarmeFen.Portal.Models;
using GarmeFen.Portal.Controls.UserControls.ResourceControls.DrillThroughCellSets;
using GarmeFen.Portal.Helpers;
using GarmeFen.Portal.Helpers.Compatibility;
using GarmeFen.Portal.Printing.Phantom;
using GarmeFen.Portal.Printing.Phantom.Measurer;
using GarmeFen.Portal.Printing.Printers;
using GarmeFen.Portal.Printing.Resources.CellSets;
using GarmeFen.Portal.Printing.Resources.Charts;
using GarmeFen.Portal.Printing.Resources.Dashboards;
using GarmeFen.Portal.Printing.Resources.ReportPacks;
using GarmeFen.Portal.ViewStates;
using GarmeFen.Presentation.CellSets;
using GarmeFen.Presentation.CellSets.Snapshots;
using GarmeFen.Presentation.Charts;
using GarmeFen.Resources.CellSets;
using GarmeFen.Resources.Charts;
using GarmeFen.Resources.Shapes;
using Pelvazo.DependencyInjection;
using Pelvazo.Olap.Query;
using Pelvazo.Web.Core.Resources;

namespace GarmeFen.Portal.Modules
{
    public class CellSetModule : Module,
        IViewModule,
        IPrintModule,
        IConstrainedViewModule
    {
        /// <summary>
        /// Virtual, so a derived module can call it first and then add its own registrations, as
        /// DrillThroughModule does.
        /// </summary>
        public virtual void ConfigureForView(ContainerBuilder builder)
        {
            // Both view states come from the one CellSetResourceViewState. Each lambda resolves
            // that object and reads a property each time it runs.
            builder
                .Register<ICellSetViewState>(
                    (ctx) => ctx.Resolve<CellSetResourceViewState>().CellSetViewState
                )
                .AsSelf()
                .AsImplementedInterfaces();
            builder
                .Register<IChartViewState>(
                    (ctx) => ctx.Resolve<CellSetResourceViewState>().ChartViewState
                )
                .AsSelf()
                .AsImplementedInterfaces();
            // Resolving this takes two steps: ICellSetViewState is resolved first, and that in
            // turn comes from CellSetResourceViewState.
            builder
                .Register(
                    (ctx) => ctx.Resolve<ICellSetViewState>().SnapshotRepository
                )
                .As<ISnapshotRepository>();
            // This and the following registrations each resolve CellSetResource and hand out one
            // of its members. The query, print design, appearance settings and shapes therefore
            // all come from the resource the scope supplies.
            builder
                .Register(
                    (ctx) => ctx.Resolve<CellSetResource>().Query
                )
                .As<AnalysisQuery>();
            builder
                .Register(
                    (ctx) => ctx.Resolve<CellSetResource>().PrintDesign
                )
                .As<CellSetPrintDesign>();
            builder
                .Register(
                    (ctx) => ctx.Resolve<CellSetResource>().PivotTableAppearance                    
                )
                .As<PivotTableAppearanceSettings>();
            builder
                .Register(
                    (ctx) => ctx.Resolve<CellSetResource>().ChartAppearance                     
                )
                .As<ChartAppearanceSettings>();
            // Reads through ChartAppearance, so if that is null, resolving MapAppearanceSettings
            // throws a NullReferenceException.
            builder
                .Register(
                    (ctx) => ctx.Resolve<CellSetResource>().ChartAppearance.MapAppearance
                )
                .As<MapAppearanceSettings>();
            builder
                .Register(
                    (ctx) => ctx.Resolve<CellSetResource>().Shapes
                )
                .As<ShapeFileMappingCollection>();

            
            // The listed types form one decorator chain behind the interface, and the list order
            // decides which one wraps which. SingleInstance keeps a single chain in this
            // container, so any state the outer layer holds is shared by every consumer.
            builder
                .RegisterDecorated<IGeographicalMemberProperties>(new[] {
                    typeof(MapChartMemberProperties),
                    typeof(CachingGeographicalMemberProperties)
                }).As<IGeographicalMemberProperties>()
                .SingleInstance();

            // The same decorator pattern for the evaluator, but no lifetime is set here.
            builder
                .RegisterDecorated<IResourceInliningCellSetEvaluator>(new[] {
                    typeof(ResourceInliningCellSetEvaluator),
                    typeof(ConnectionCheckingCellSetEvaluator)
                }).As<IResourceInliningCellSetEvaluator>();
        }

        public virtual void ConfigureForPrint(ContainerBuilder builder)
        {
            builder.RegisterPrinter<PrintableHtmlPrinter>();
            builder.RegisterHtmlPrinter<CellSetHtmlPrinter>();
            builder
                .RegisterDecorated<IPivotTableMeasurer>(new[] {
                    typeof(PivotTableFragmentMeasurer ),
                    typeof(RetryingPivotTableMeasurer)
                }).As<IPivotTableMeasurer>();
            builder
                .RegisterType<PivotTableHtmlCache>()
                .As<IPivotTableHtmlCache>();            
            // InstancePerLifetimeScope gives one provider per scope, so all print components in a
            // scope share the same instance and whatever it keeps.
            builder
                .RegisterType<CachedCellSetPrintSnapshotProvider>()
                .As<ICellSetPrintSnapshotProvider>()
                .InstancePerLifetimeScope();
            builder
                .RegisterType<PrintChartSnapshotProvider>()
                .As<IChartSnapshotProvider>();
        }

        /// <summary>
        /// Not virtual, unlike the other two, so DrillThroughModule inherits it unchanged. It maps
        /// ICellSetPrintSnapshotProvider to a first-page provider, while ConfigureForPrint maps the
        /// same interface to the cached provider.
        /// </summary>
        public void ConfigureForConstrainedView(ContainerBuilder builder)
        {
            builder
                .RegisterType<FirstPageCellSetSnapshotProvider>()
                .As<ICellSetPrintSnapshotProvider>();
            builder
                .RegisterType<DashboardChartSizeCalculator>()
                .As<IChartSizeCalculator>();
            builder
                .RegisterType<ConstrainedCellSetHtmlPrinter>()
                .As<IConstrainedHtmlPrinter>()
                .InstancePerLifetimeScope();
        }
    }
}
