/*
 * Builds the printable HTML fragment for a chart. Print reads the chart snapshot through a lazily
 * cached property. An empty snapshot gives an error-text fragment, which the measuring factory
 * measures. Otherwise the result is an empty container div with the chart script bundle and a set
 * of client object builders, and its height is the chart height. ChartPrintInfoClientObjectBuilder
 * carries the serialized snapshot, size, container id and, for map charts, shapes. The shapes have
 * their features loaded only for the property values the chart's leaves reference. The same
 * container id appears in the HTML and in the client object.
 */
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using JsonSettings = Pelvazo.JsonSerialization.JsonSettings;
using Pelvazo.Attributes;
using Pelvazo.Collections;
using Pelvazo.Collections.Trees;
using Pelvazo.Web.Core;
using Pelvazo.Web.Core.Enums;
using Pelvazo.Web.Core.Scripts;
using Pelvazo.Web.Core.StyleSheets;
using GarmeFen.Core.Cultures;
using GarmeFen.Presentation.Charts;
using GarmeFen.Portal.Controls.UserControls.ResourceControls.Charts;
using GarmeFen.Portal.Helpers.Scripts;
using GarmeFen.Portal.Models;
using GarmeFen.Portal.Modules;
using GarmeFen.Portal.Printing.HtmlFragment;
using GarmeFen.Portal.Printing.HtmlFragment.Scripts;
using GarmeFen.Portal.Controls.UserControls.ResourceControls.Dashboards;
using GarmeFen.Portal.Controls.UserControls.ResourceControls.CellSets;
using GarmeFen.Resources.Charts;
using GarmeFen.Resources.Printing;
using GarmeFen.Resources.Shapes;
using ChartType = GarmeFen.Resources.Charts.ChartType;

namespace GarmeFen.Portal.Printing.Resources.Charts
{
    public class ChartFragmentFactory : IChartFragmentFactory
    {
        private IChartSnapshotProvider _chartSnapshotProvider;
        private IMeasuredScriptedHtmlFragmentFactory _measuredFragmentFactory;
        private IShapeLoader _shapeLoader;
        private IPelvazoVariablesClientObjectBuilder _variablesBuilder;
        private IOrganizationVariablesClientObjectBuilder _organizationVariablesBuilder;
        private AvailableFeatureSwitchesClientObjectBuilder _featureSwitchesBuilder;
        private ChartTextProvider _chartTextProvider;
        private ICultureProvider _cultureProvider;
        /// <summary>
        /// It is made once per factory, so every fragment from this instance shares one id. The
        /// "id" prefix makes the value start with a letter; the rest is the GUID as 32 hex digits.
        /// </summary>
        private readonly string _containerId;

        public ChartFragmentFactory(
            IChartSnapshotProvider chartSnapshotProvider,
            IMeasuredScriptedHtmlFragmentFactory measuredFragmentFactory,
            IShapeLoader shapeLoader,
            IPelvazoVariablesClientObjectBuilder variablesBuilder,
            IOrganizationVariablesClientObjectBuilder organizationVariablesBuilder,
            AvailableFeatureSwitchesClientObjectBuilder featureSwitchesBuilder,
            ChartTextProvider chartTextProvider,
            ICultureProvider cultureProvider)
        {
            _chartSnapshotProvider = chartSnapshotProvider;
            _measuredFragmentFactory = measuredFragmentFactory;
            _shapeLoader = shapeLoader;
            _variablesBuilder = variablesBuilder;
            _organizationVariablesBuilder = organizationVariablesBuilder;
            _featureSwitchesBuilder = featureSwitchesBuilder;
            _chartTextProvider = chartTextProvider;
            _cultureProvider = cultureProvider;
            _containerId = "id" + System.Guid.NewGuid().ToString("N");
        }

        /// <summary>
        /// {0} is the container id and {1} is the inner content: the error text, or empty for a
        /// drawn chart.
        /// </summary>
        private const string ChartContainerTemplate =
            "<div id=\"{0}\"><div class=\"chartContainerWrapper\"><div class=\"chartContainer\">{1}</div></div></div>";

        /// <summary>
        /// Filled on first use of Snapshot, so the provider is asked once per factory unless it
        /// returns null.
        /// </summary>
        private IFormattedChartSnapshot? _snapshot;

        /// <summary>
        /// Returns the error fragment when the snapshot has no cells. In that case no scripts or
        /// client objects are attached.
        /// </summary>
        public IMeasuredHtmlFragment Print(GarmeFen.Resources.Printing.Size<Pixels> chartSize)
        {
            if (!Snapshot.Cells.Any())
            {
                return EmptyChartFragment(chartSize);
            }

            // The container stays empty here. What fills it comes from the scripts and client
            // objects passed with the fragment below.
            var chartScriptTag = string.Format(ChartContainerTemplate, _containerId, "");

            var scriptedFragment = new ScriptedHtmlFragment(
                System.Array.Empty<IStyleSheet>(),
                ChartScripts,
                ChartClientObjectBuilders(chartSize),
                chartScriptTag);

            // The fragment is given chartSize.Height as its known height, so it is not measured.
            return new PremeasuredHtmlFragment(scriptedFragment, chartSize.Height);
        }

        /// <summary>
        /// The error text's height is not known in advance, so the measuring factory measures it at
        /// the chart width.
        /// </summary>
        private IMeasuredHtmlFragment EmptyChartFragment(GarmeFen.Resources.Printing.Size<Pixels> chartSize)
        {
            var content = string.Format(ChartContainerTemplate, _containerId, ChartText.Error_NoChartData);
            var scriptedFragment = new ScriptedHtmlFragment(content);
            return _measuredFragmentFactory.Create(scriptedFragment, chartSize.Width);
        }

        private IFormattedChartSnapshot Snapshot => _snapshot ?? (_snapshot = _chartSnapshotProvider.ChartSnapshot);
        private static PrintScriptBundles ChartScripts => PrintScriptBundles.Chart;

        /// <summary>
        /// This is an iterator, so each enumeration creates new chart-info, text and enum builders.
        /// The three injected builders are yielded as the same instances each time.
        /// </summary>
        private IEnumerable<IClientObjectBuilder> ChartClientObjectBuilders(GarmeFen.Resources.Printing.Size<Pixels> chartSize)
        {
            yield return new ChartPrintInfoClientObjectBuilder(Snapshot, chartSize, _containerId, Shapes);
            yield return new TextEntriesClientObjectBuilder(_chartTextProvider.ToEnumerable(), _cultureProvider);
            yield return new EnumDefinitionsClientObjectBuilder(new PortalEnumProvider().ToEnumerable(), _cultureProvider);
            yield return _variablesBuilder;
            yield return _organizationVariablesBuilder;
            yield return _featureSwitchesBuilder;
        }

        /// <summary>
        /// Non-map charts get no shapes. For maps, the code groups the shape addresses of all
        /// minor-tree leaves by shape file id. Leaves with (A,"x"), (A,"y") and (B,"z") give A →
        /// {x, y} and B → {z}.
        /// </summary>
        private IEnumerable<PrintShape> Shapes
        {
            get
            {
                if (Snapshot.ChartType != ChartType.Maps)
                {
                    return System.Array.Empty<PrintShape>();
                }

                var propertyValuesByResourceId = Snapshot.MinorTree
                    .TreeLeaves()
                    .SelectMany(node => node.Geography.ShapeAddresses)
                    .ToLookup(address => address.ShapeFileId, address => address.PropertyValue);

                // Select is deferred, so features load each time the sequence is enumerated, not
                // when this property is read.
                return Snapshot.AvailableShapes.Select(shape =>
                {
                    // A lookup returns an empty sequence for a missing key, so a shape with no
                    // referenced values gets an empty set.
                    var propertyValuesInUse = propertyValuesByResourceId[shape.ResourceId].ToHashSet();
                    var featureCollection = _shapeLoader.GetFeatureCollection(shape.ResourceId, propertyValuesInUse);

                    return new PrintShape(shape, featureCollection.Features);
                });
            }
        }
    }

    [NoAutomaticRegistration]
    internal class ChartPrintInfoClientObjectBuilder : IClientObjectBuilder
    {
        private IFormattedChartSnapshot _snapshot;
        private GarmeFen.Resources.Printing.Size<Pixels> _chartSize;
        private string _containerId;
        private IEnumerable<PrintShape> _shapes;

        public ChartPrintInfoClientObjectBuilder(
            IFormattedChartSnapshot snapshot,
            GarmeFen.Resources.Printing.Size<Pixels> chartSize,
            string containerId,
            IEnumerable<PrintShape> shapes)
        {
            _snapshot = snapshot;
            _chartSize = chartSize;
            _containerId = containerId;
            _shapes = shapes;
        }

        /// <summary>
        /// The id under which this builder's object is registered.
        /// </summary>
        public string Id => "ChartPrintInfo";
        
        /// <summary>
        /// There is no cache dependency and the cache key is empty.
        /// </summary>
        public Pelvazo.Caching.PelvazoCacheDependency CacheDependency => null;
        public Pelvazo.Caching.CacheExpireType CacheExpireType => Pelvazo.Caching.CacheExpireType.Low;

        public string CacheKey => string.Empty;

        /// <summary>
        /// The snapshot is embedded as a JSON string produced with JsonSettings.TypeScript, not as
        /// a nested object. Width and height are passed as IntValue. Shapes pass through as the
        /// deferred sequence.
        /// </summary>
        public object Build() => new ChartPrintInfo
        {
            snapshotJson = JsonConvert.SerializeObject(
                _snapshot,
                JsonSettings.TypeScript),
            chartWidth = _chartSize.Width.IntValue,
            chartHeight = _chartSize.Height.IntValue,
            containerId = _containerId,
            shapes = _shapes
        };

        public bool OverridesExisting => false;
    }

    internal class ChartPrintInfo
    {
        /// <summary>
        /// default! only silences nullable warnings. Build sets every property.
        /// </summary>
        public string snapshotJson { get; set; } = default!;
        public int chartWidth { get; set; }
        public int chartHeight { get; set; }
        public string containerId { get; set; } = default!;

        public IEnumerable<PrintShape> shapes {get; set; } = default!;
    }

    /// <summary>
    /// Pairs a chart shape with the features loaded for it.
    /// </summary>
    public class PrintShape
    {
        public PrintShape(ChartShape model, IEnumerable<Feature> features)
        {
            Model = model;
            Features = features;
        }

        public ChartShape Model { get; private set; }
        public IEnumerable<Feature> Features { get; private set; }
    }
}
