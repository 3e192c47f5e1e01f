/*
 * Compiles a fixed list of Web Forms pages and ASMX services through BuildManager, one at a time
 * and in list order. Each compile is timed and logged at debug level. A failing path is logged as
 * a warning and the loop moves on, so one bad page does not stop the rest. Compile returns nothing
 * and keeps no state beyond the logger, so it can be called more than once.
 */
using System;
using System.Collections.Generic;
using System.Web.Compilation;
using Autofac.AttributeExtensions;
using Serilog;
using Pelvazo.Logging;

namespace GarmeFen.Portal
{
    /// <summary>
    /// Registered only as its own concrete type, with one instance per container.
    /// </summary>
    [SingleInstance(As = [typeof(WebFormsPagesCompiler)])]
    public class WebFormsPagesCompiler
    {
        private readonly ILogger _logger;

        /// <summary>
        /// App-relative paths resolved by BuildManager: the first is the main page and the rest are
        /// .asmx services. Adding a path here is all it takes to include it in Compile.
        /// </summary>
        private static readonly IEnumerable<string> VirtualPaths = new[]
                                                                   {
                                                                       "~/Pages/Main.aspx",
                                                                       "~/JavaScriptMetrics.asmx",
                                                                       "~/Controls/QueryDesigners/QueryPlaceholders/QueryPlaceholderService.asmx",
                                                                       "~/Controls/UserControls/ResourceControls/Scorecards/ScorecardService.asmx",
                                                                       "~/Controls/QueryDesigners/QueryPlaceholders/ResourcePlaceholderService.asmx",
                                                                       "~/Controls/QueryDesigners/TemplateInstanceStack/TemplateInstanceStackService.asmx",
                                                                       "~/Controls/TreeViews/TreeViewWebServices.asmx",
                                                                       "~/Controls/TreeViews/DimensionTrees/DimensionTreeService.asmx",
                                                                       "~/Controls/SimpleSlicers/SimpleSlicerService.asmx",
                                                                       "~/Controls/QueryParameters/SimpleParameters/SimpleParameterService.asmx",
                                                                       "~/Controls/UserControls/Explorer/MultipaneViewService.asmx",
                                                                       "~/Controls/UserControls/ResourceControls/DataSource/ConnectionService.asmx",
                                                                       "~/Controls/UserControls/ResourceControls/CubeConfiguration/CubeConfigurationService.asmx",
                                                                       "~/Controls/UserControls/ResourceControls/Kpis/Gauges/GaugeRequest.asmx",
                                                                       "~/Controls/UserControls/ResourceControls/CellSets/CellSetService.asmx",
                                                                       "~/Controls/UserControls/ResourceControls/PivotTables/PivotTableService.asmx",
                                                                       "~/Controls/UserControls/ResourceControls/RichTextObjects/RichTextService.asmx",
                                                                       "~/Controls/UserControls/ResourceControls/Dashboards/DashboardWebServices.asmx",
                                                                       "~/Controls/UserControls/ResourceControls/Themes/ThemeViewService.asmx",
                                                                       "~/Controls/UserControls/ResourceControls/Imports/ImportWebService.asmx",
                                                                       "~/Controls/UserControls/Resolutions/ResolutionService.asmx",
                                                                       "~/Controls/PropertyGrid/PropertyGridService.asmx",
                                                                       "~/Heartbeat.asmx",
                                                                       "~/Controls/Banner/BannerService.asmx",
                                                                       "~/WebServices/ResourceWebService.asmx"
                                                                   };

        public WebFormsPagesCompiler(ILogger logger)
        {
            _logger = logger;
        }

        /// <summary>
        /// Runs synchronously and returns only after every path has been tried.
        /// </summary>
        public void Compile()
        {
            foreach (var virtualPath in VirtualPaths)
            {
                try
                {
                    // GetCompiledType compiles the path if needed and returns its type, which is
                    // thrown away because only the build matters here. The timing scope wraps just
                    // this call, and VirtualPath is logged as a Serilog structured property.
                    using (_logger.WithTiming(l => l.Debug("Compiled {VirtualPath}", virtualPath)))
                        BuildManager.GetCompiledType(virtualPath);
                }
                catch (Exception ex)
                {
                    // Catching Exception covers both a missing path and a compile error, which
                    // BuildManager reports by throwing. The warning keeps the exception and the
                    // path for diagnosis.
                    _logger.Warning(ex, "Failed to compile {VirtualPath}", virtualPath);
                }
            }
        }
    }
}
