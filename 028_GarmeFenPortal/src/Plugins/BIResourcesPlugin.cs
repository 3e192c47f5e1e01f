/*
 * A plugin that contributes the BI modules and maps each resource type to a view state factory
 * and, where one is given, a module type. The Modules property builds fresh module instances on
 * each enumeration. RegisterResourceTypes is a flat list of calls on the supplied register: plain
 * types go through RegisterDefault, and the rest name a dedicated factory or module.
 */
using System.Collections.Generic;
using GarmeFen.Core.Resources.Blobs;
using GarmeFen.Portal.Modules;
using GarmeFen.Portal.Modules.ResourceModules;
using GarmeFen.Portal.ViewStates;
using GarmeFen.Portal.ViewStates.Slicers;
using GarmeFen.Resources.DataSources;
using GarmeFen.Resources.Shapes;
using GarmeFen.Resources.CubeConfiguration;
using GarmeFen.Resources.ImportExport;
using GarmeFen.Resources.PublicationRules;
using Pelvazo.DependencyInjection;
using Pelvazo.Web.Core;
using IResourceRegister = Pelvazo.Web.Core.Resources.IResourceRegister;
using ConflictResource = GarmeFen.Core.Resources.Conflicts.ConflictResource;
using Folder = GarmeFen.Core.Resources.Folder;
using NullResource = GarmeFen.Core.Resources.NullResource;
using AnalysisResource = GarmeFen.Resources.CellSets.Analysis;
using CalculatedMemberCubeConfigurationResource = GarmeFen.Portal.Controls.UserControls.ResourceControls.CalculatedMembers.CalculatedMemberCellSet;
using NamedSetCubeConfigurationResource = GarmeFen.Portal.Controls.UserControls.ResourceControls.NamedSets.NamedSetCellSet;
using DrillThroughCellSetResource = GarmeFen.Resources.CellSets.DrillThroughCellSet;
using GarmeFen.Resources.Themes;
using GarmeFen.Resources.Events;
using GarmeFen.Resources.Events.QueryConditionEvents;
using GarmeFen.Portal.Controls.UserControls.ResourceControls.Conflicts;
using GarmeFen.Portal.Controls.UserControls.ResourceControls.CubeConfiguration;
using GarmeFen.Resources.Slicers;

namespace GarmeFen.Portal.Plugins
{
    public class BIResourcesPlugin : IPlugin
    {
        /// <summary>
        /// Because this is an iterator, each enumeration creates new instances of these nine
        /// modules instead of reusing earlier ones.
        /// </summary>
        public IEnumerable<Module> Modules
        {
            get
            {
                yield return new AnalysisModule();
                yield return new ConfiguredCubeModule();
                yield return new DrillThroughModule();
                yield return new KpiModule();
                yield return new OlapDataSourceModule();
                yield return new ReportingServicesModule();
                yield return new SlicerModule();
                yield return new PelvazoCalculatedMemberModule();
                yield return new PelvazoNamedSetModule();
            }
        }

        /// <summary>
        /// Each call pairs a resource type with a view state factory, and the three-argument form
        /// also names a module type. Several registrations name no module: NewDashboard,
        /// PublicationRule, the query-part calculated member and named set, and the three event
        /// types at the end.
        /// </summary>
        public void RegisterResourceTypes(IResourceRegister register)
        {
            // These fourteen types need only the generic ResourceViewStateFactory and no module,
            // which RegisterDefault supplies.
            RegisterDefault<Core.Resources.Blobs.Blob>(register);
            RegisterDefault<ExcelBlob>(register);
            RegisterDefault<TextBlob>(register);
            RegisterDefault<Resources.Blobs.WordBlob>(register);
            RegisterDefault<Resources.Blobs.PowerPointBlob>(register);
            RegisterDefault<XmlBlob>(register);
            RegisterDefault<CompressedBlob>(register);
            RegisterDefault<Resources.Scorecards.StatusIconSet>(register);
            RegisterDefault<Pelvazo.Query.QueryParts.ExpressionTemplate>(register);
            RegisterDefault<ResourceChangedEvent>(register);
            RegisterDefault<ScheduledEvent>(register);
            RegisterDefault<Resources.Kpis.GaugeStyle>(register);
            RegisterDefault<Resources.ASExtensions.ASExtension>(register);
            RegisterDefault<Theme>(register);


            // Folder and NullResource use the generic factory but come with their own modules.
            register.Resource<Folder, ResourceViewStateFactory<Folder>, FolderModule>();
            register.Resource<NullResource, ResourceViewStateFactory<NullResource>, NullResourceModule>();
            // The cell set resources use CellSetResourceViewStateFactory. This includes the cube
            // configuration ones, aliased to the calculated member and named set cell sets, which
            // share CellSetModule.
            register.Resource<DrillThroughCellSetResource, CellSetResourceViewStateFactory<DrillThroughCellSetResource>, DrillThroughModule>();
            register.Resource<AnalysisResource, CellSetResourceViewStateFactory<AnalysisResource>, AnalysisModule>();
            register.Resource<CalculatedMemberCubeConfigurationResource, CellSetResourceViewStateFactory<CalculatedMemberCubeConfigurationResource>, CellSetModule>();
            register.Resource<NamedSetCubeConfigurationResource, CellSetResourceViewStateFactory<NamedSetCubeConfigurationResource>, CellSetModule>();
            register.Resource<Resources.RichTextObjects.RichTextObject, RichTextViewStateFactory, RichTextModule>();
            // HasConnectionsViewStateFactory is shared by KPIs, composite KPIs, the new dashboard,
            // Reporting Services reports and the three event types below.
            register.Resource<Resources.Kpis.Kpi, HasConnectionsViewStateFactory<Resources.Kpis.Kpi>, KpiModule>();
            register.Resource<Resources.Scorecards.CompositeKpi, HasConnectionsViewStateFactory<Resources.Scorecards.CompositeKpi>, ScorecardModule>();
            register.Resource<Resources.Blobs.ImageBlob, ResourceViewStateFactory<Resources.Blobs.ImageBlob>, ImageBlobModule>();
            // SvgBlob and XamlPngBlob are registered with the ImageBlob view state factory and
            // ImageBlobModule, the same pair that ImageBlob itself uses.
            register.Resource<Resources.Blobs.SvgBlob, ResourceViewStateFactory<Resources.Blobs.ImageBlob>, ImageBlobModule>();
            register.Resource<Resources.Blobs.XamlPngBlob, ResourceViewStateFactory<Resources.Blobs.ImageBlob>, ImageBlobModule>();
            register.Resource<Resources.Blobs.PdfBlob, ResourceViewStateFactory<Resources.Blobs.PdfBlob>, PdfBlobModule>();
            register.Resource<Resources.ReportPacks.ReportPack, ReportPackViewStateFactory, ReportPackModule>();
            // Slicer is paired with SlicerModule, which supplies its view info and its HTML
            // printer.
            register.Resource<Resources.Slicers.Slicer, SlicerResourceViewStateFactory, SlicerModule>();
            register.Resource<Resources.Dashboards.Dashboard, DashboardViewStateFactory, DashboardModule>();
            register.Resource<Resources.Dashboards.New.NewDashboard, HasConnectionsViewStateFactory<Resources.Dashboards.New.NewDashboard>>();
            // Webpage uses the generic factory and adds WebpageModule for its view info and
            // printers.
            register.Resource<Resources.Webpage, ResourceViewStateFactory<Resources.Webpage>, WebpageModule>();
            register.Resource<Resources.ReportingServicesReports.ReportingServicesReport, HasConnectionsViewStateFactory<Resources.ReportingServicesReports.ReportingServicesReport>, ReportingServicesModule>();
            register.Resource<OlapDataSource, ResourceViewStateFactory<OlapDataSource>, OlapDataSourceModule>();
            register.Resource<ConfiguredCube, CubeConfigurationViewStateFactory, ConfiguredCubeModule>();
            register.Resource<ShapeFile, ResourceViewStateFactory<ShapeFile>, ShapeModule>();
            register.Resource<Import, ImportViewStateFactory, ImportResourceModule>();
            register.Resource<ConflictResource, ConflictResourceViewStateFactory, ConflictResourceModule>();
            register.Resource<PublicationRule, PublicationRuleViewStateFactory>();
            // The query-part calculated member and named set use their own factories and name no
            // module type here. PelvazoCalculatedMemberModule and PelvazoNamedSetModule appear
            // only in the Modules list above.
            register.Resource<Pelvazo.Query.QueryParts.PelvazoCalculatedMember, CalculatedMemberViewStateFactory>();
            register.Resource<Pelvazo.Query.QueryParts.PelvazoNamedSet, NamedSetViewStateFactory>();
            register.Resource<QueryConditionEvent, HasConnectionsViewStateFactory<QueryConditionEvent>>();
            register.Resource<ConditionalEvent, HasConnectionsViewStateFactory<ConditionalEvent>>();
            register.Resource<CubeChangedEvent, HasConnectionsViewStateFactory<CubeChangedEvent>>();
        }

        /// <summary>
        /// A shorthand for types whose factory is ResourceViewStateFactory&lt;T&gt;. The constraint
        /// limits it to Core.Resources.Resource types.
        /// </summary>
        private static void RegisterDefault<T>(IResourceRegister register) where T : Core.Resources.Resource
        {
            register.Resource<T, ResourceViewStateFactory<T>>();
        }
    }
}
