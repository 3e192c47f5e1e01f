/*
 * Defines a KPI resource built on an OLAP KpiQuery, along with its gauge style, title, theme,
 * number format and print settings. Assigning Query links the query back to this KPI's filter
 * providers. CubeNumberFormat works out the display format, and Evaluate produces a renderable
 * snapshot. The remaining members serve the resource framework: they key query parts by connection
 * for schema remapping, list dependencies, clone for drill-through, and validate that boundaries
 * exist.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Xml.Serialization;
using Autofac.AttributeExtensions;
using Pelvazo.Attributes;
using GarmeFen.Core.Localization;
using GarmeFen.Core.Resources;
using GarmeFen.Core.Resources.Attributes;
using GarmeFen.Core.Resources.DataSources;
using GarmeFen.Core.Security;
using GarmeFen.Core.Uniques;
using GarmeFen.Resources.Events;
using GarmeFen.Resources.Printing;
using GarmeFen.Resources.Query.Filters;
using GarmeFen.Resources.RichTextObjects;
using GarmeFen.Resources.Themes;
using Pelvazo.Collections;
using Pelvazo.Text;
using Pelvazo.Olap;
using Pelvazo.Olap.Kpis;
using Pelvazo.Olap.Query;
using Pelvazo.Query;
using Pelvazo.Query.CubeModel;
using Pelvazo.Query.Connections;
using Pelvazo.Query.Diagnosis;
using Pelvazo.Query.Filters;
using Pelvazo.Query.QueryParts;
using Pelvazo.Query.SchemaRemapping;
using Pelvazo.Serialization;

#nullable enable

namespace GarmeFen.Resources.Kpis
{
  [ResourceGranularity(ResourceGranularity.Cube)]
  [ResourceTypeInfo(typeof (KpiTypeInfo))]
  [Serializable]
  [DisplayTargets(DisplayTarget.Dashboard)]
  public class Kpi : OlapResource, IKpi, IFilterable, IQueryResource, IHasCubeConnections, IThemeable, IHasPrintSettings, IPrintable, IHasTitle, IDrillTarget, IDiagnosable
  {
    /// <summary>
    /// Matches a format whose part after its last comma, or the whole format when there is no
    /// comma, is only '#' characters, so a '0' gets appended: "#,###" becomes "#,###0" and "###"
    /// becomes "###0"; "#,##0" does not match.
    /// </summary>
    private Regex hashesAtFront = new Regex(@"^(?<beforeSeparator>.*,)?(?<afterSeparator>\#*)$", RegexOptions.Compiled);
    /// <summary>
    /// Matches a '%' that is preceded only by characters other than '#', '.' and '0', so that
    /// percent gets a backslash: "%#0.0" becomes "\%#0.0", while "0.0%" does not match.
    /// </summary>
    private static Regex percentAtFront = new Regex(@"^(?<front>[^#\.0]*)(?<percent>%)", RegexOptions.Compiled);
    private readonly List<IFilterProvider> _filterProviders = new List<IFilterProvider>();
    private NumberFormat _numberFormat = NumberFormat.Cube;
    private KpiQuery _query;
    private PrintOptions _printSettings = new PrintOptions();
    private ResourceReference<Themes.Theme> _resourceThemeResource;
    public static readonly string KpiTypeName = "Kpi";

    public Kpi()
    {
      // Only this constructor turns ShowLabels and ShowSlicersInline on; the name-taking
      // constructors leave both false.
      Name = new LocalizableString(string.Empty);
      Query = new KpiQuery();
      ShowLabels = true;
      ShowSlicersInline = true;
      PlaceholderSizes = new SerializableDictionary<Guid, int>();
      Title = new ResourceReference<RichTextObject>(new RichTextObject());
      GaugeStyle = new ResourceReference<GaugeStyle>(GarmeFen.Resources.Kpis.GaugeStyle.DefaultGaugeStyle);
      ResourceThemeResource = new ResourceReference<Themes.Theme>(new Themes.Theme());
    }

    public Kpi(string name)
      : this(name, new KpiQuery())
    {
    }

    public Kpi(string name, KpiQuery kpiQuery)
    {
      Name = new LocalizableString(name);
      Query = kpiQuery;
      PlaceholderSizes = new SerializableDictionary<Guid, int>();
      GaugeStyle = new ResourceReference<GaugeStyle>(GarmeFen.Resources.Kpis.GaugeStyle.DefaultGaugeStyle);
      Title = new ResourceReference<RichTextObject>(new RichTextObject());
      ResourceThemeResource = new ResourceReference<Themes.Theme>(new Themes.Theme());
    }

    public KpiQuery Query
    {
      get => _query;
      set
      {
        _query = value;
        // Lets the query see this KPI's FilterProviders. The value must not be null because its
        // provider list is read immediately, and each assignment adds one more provider.
        Query.ExternalFilterProviders.Add(new PassThroughFilterProvider(this));
      }
    }

    public ResourceReference<GaugeStyle> GaugeStyle { get; set; }

    public bool ShowLabels { get; set; }

    public bool ShowNumeric { get; set; }

    public bool UseGaugeTheme { get; set; }

    public bool LessIsBetter { get; set; }

    public bool ShowSlicersInline { get; set; }

    public NumberFormat NumberFormat
    {
      get => _numberFormat;
      set => _numberFormat = value;
    }

    public PrintOptions PrintSettings
    {
      get => _printSettings;
      set => _printSettings = value;
    }

    public SerializableDictionary<Guid, int> PlaceholderSizes { get; set; }

    public NumberFormat CubeNumberFormat
    {
      get
      {
        // An explicitly chosen format wins; derivation happens only when the format is General.
        if (NumberFormat.FormatType != NumberFormatType.General)
          return NumberFormat;
        if (!Query.Pins.Any(pin => pin.Type == PinType.Actual))
          return NumberFormat.General;
        // Falls back to General unless some actual pin has a "@Needle" value.
        KpiPinTemplateInstance kpiActualPin = Query.Pins.FirstOrDefault(pin => pin.Type == PinType.Actual && pin.GetInstanceValue("@Needle") != null);
        if (kpiActualPin == null)
          return NumberFormat.General;
        QueryPartFormat queryPartFormat = MdxQuery.GetFormat((FormulaMember) kpiActualPin.GetInstanceValue("@Needle"), CubeDefinitionFactory.GetCubeDef(Connection), Query) ?? new QueryPartFormat();
        // With no format on the needle formula, the format comes from the first measure found in
        // the pin, or from the cube's default measure when the pin contains none.
        if (queryPartFormat.Format.IsNullOrEmpty())
        {
          ICubeDefinition cubeDef = CubeDefinitionFactory.GetCubeDef(Connection);
          IPelvazoMeasure firstMeasureInActualPin = GetFirstMeasureInActualPin(cubeDef, kpiActualPin) ?? cubeDef.DefaultMeasure;
          queryPartFormat.Format = firstMeasureInActualPin.DefaultFormat;
        }
        queryPartFormat.Format = percentAtFront.Replace(queryPartFormat.Format, "${front}\\${percent}");
        queryPartFormat.Format = hashesAtFront.Replace(queryPartFormat.Format, "${beforeSeparator}${afterSeparator}0");
        NumberFormat numberFormat = NumberFormat.ParseNumberFormat(queryPartFormat.Format);
        // Only the currency symbol is taken from the culture; the other parsed settings remain.
        if (queryPartFormat.Culture != null)
          numberFormat.CurrencySymbol = queryPartFormat.Culture.NumberFormat.CurrencySymbol;
        return numberFormat;
      }
    }

    /// <summary>
    /// Walks the pin's query parts and records the first Measure it meets; the stop predicate ends
    /// the walk once one is found. It then resolves that measure in the cube by unique name, and
    /// returns null when the pin contains no Measure.
    /// </summary>
    private static IPelvazoMeasure? GetFirstMeasureInActualPin(ICubeDefinition cubeDef, KpiPinTemplateInstance kpiActualPin)
    {
      Measure? firstActualPinMeasure = null;
      bool stopTraversal;
      QueryPartTraversal.RecurseOnQuery(kpiActualPin, null, null, qp =>
      {
        if (firstActualPinMeasure != null)
          return;
        firstActualPinMeasure = qp as Measure;
      }, null, qp => firstActualPinMeasure != null, out stopTraversal);
      return firstActualPinMeasure != null ? cubeDef.GetMeasure(firstActualPinMeasure.UniqueName) : null;
    }

    public string GetFormatString(int decimalDigits)
    {
      // Sets the digit count on the format returned by CubeNumberFormat and returns that format's
      // string form.
      NumberFormat cubeNumberFormat = CubeNumberFormat;
      cubeNumberFormat.NumberDecimalDigits = decimalDigits;
      return cubeNumberFormat.StringFormatString;
    }

    public IKpiRenderable Evaluate()
    {
      // Evaluation happens here, each time the method is called; the snapshot pairs the result
      // with this KPI.
      IKpiResult kpiResult = KpiEvaluator.Evaluate(this);
      return new KpiSnapshot(this, kpiResult);
    }

    /// <summary>
    /// Tracks the highest numeric suffix among names that start with the prefix, and counts one for
    /// every other name. Example with prefix "Pin" and names "Pin2", "Target", "Pin1": the running
    /// value goes 2, then 3, then stays 3, so the result is "Pin4". An empty list gives "Pin1".
    /// </summary>
    public static string ReturnKpiPinName(IEnumerable<string> existingPinNames, string prefix)
    {
      int pinNumber = 0;
      foreach (string existingPinName in existingPinNames)
      {
        // The prefix check uses the current culture's comparison rules.
        if (existingPinName.IndexOf(prefix, StringComparison.CurrentCulture) == 0)
        {
          int result;
          if (int.TryParse(existingPinName.Substring(prefix.Length), out result) && result > pinNumber)
            pinNumber = result;
        }
        else
          ++pinNumber;
      }
      return prefix + (pinNumber + 1);
    }

    public MdxQuery? BaseQuery => Query;

    /// <summary>
    /// Tags every top-level query part with this KPI's connection key; both schema remapping and
    /// RemappableReferences build on this.
    /// </summary>
    public IEnumerable<ConnectionQueryPart> ConnectionKeyedTopLevelQueryParts => ConnectionQueryPart.CreateMany(Connection.Key(), Query.QueryParts);

    public IEnumerable<IRemappableSchemaObject> GetSchemaObjects(
      ConnectionKey connectionKey,
      IRemappableSchemaObjectFactory schemaObjectFactory)
    {
      return CoreRemappableSchemaObjectGenerator.GetSchemaObjects(ConnectionKeyedTopLevelQueryParts, connectionKey, schemaObjectFactory);
    }

    /// <summary>
    /// Builds a DimensionalityCalculator from the connection info and this query, and uses it to
    /// refresh the query's dimensionality.
    /// </summary>
    public void PopulateDimensionality(ICubeConnectionInfo cubeConnectionInfo, IDimensionalityCalculator dimensionalityCalculator) => Query.RefreshDimensionality(new DimensionalityCalculator(cubeConnectionInfo, Query, false));

    public IEnumerable<IRemappableReference> RemappableReferences => GarmeFen.Resources.Query.QueryPartReferenceGenerator.GetQueryPartReferences(ConnectionKeyedTopLevelQueryParts);

    public override void ApplyDefaults(IOrganizationScopedProfile userProfile, object? args)
    {
      base.ApplyDefaults(userProfile, args);
      // Runs after the base defaults, then points the query at the system's default rollup and
      // trend templates.
      Query.RollupTemplateResource = new ResourceReference<ExpressionTemplate>(SystemResources.DefaultRollup);
      Query.TrendTemplateResource = new ResourceReference<ExpressionTemplate>(SystemResources.DefaultTrend);
    }

    [XmlIgnore]
    public Themes.Theme LocalTheme => !UseGaugeTheme ? ResourceTheme : ResourceTheme.StackOnto(GaugeStyle.ResourceForWrite.DefaultTheme.StackOnto(new Themes.Theme()));

    public ResourceReference<Themes.Theme> ResourceThemeResource
    {
      get => _resourceThemeResource;
      [ForXmlSerializationOnly] set => _resourceThemeResource = value;
    }

    public Themes.Theme ResourceTheme => ResourceThemeResource.ResourceForWrite;

    public void ResetTheme() => ResourceTheme.Clear();

    /// <summary>
    /// ToList runs the dependency lookup once and returns a fixed list.
    /// </summary>
    public IEnumerable<ConditionalEvent> DependentConditionalEvents => GetDependentResourcesAsSystem(false).OfType<ConditionalEvent>().ToList();

    public ResourceReference<RichTextObject> Title { get; set; }

    [XmlIgnore]
    public List<IFilterProvider> FilterProviders => _filterProviders;

    public void AddTitleFilterProviders(RichTextObject titleResource)
    {
      // The title gets both this KPI's filters and the query's own filter sets on this connection.
      titleResource.FilterProviders.Add(new PassThroughFilterProvider(this));
      titleResource.FilterProviders.Add(new SetListFilterProvider(Query.Filters, Connection));
    }

    public override IReadOnlyList<IResourceReference> GetRequiredResourceReferences()
    {
      // Collects the base references, the gauge style, the title and theme through Maybe, and
      // every reference the query holds, and returns them as a new array.
      return base.GetRequiredResourceReferences()
          .Append(GaugeStyle)
          .Concat(Title.Maybe())
          .Concat(ResourceThemeResource.Maybe())
          .Concat(Query.GetResourceReferences()).ToArray();
    }

    public Resource DrillThroughOnProviders(LocalizableString sourceName, params IFilterProvider[] filterProviders)
    {
      // The clone has a new id and is marked unsaved, so it is separate from this KPI until it is
      // saved.
      Kpi resource = (Kpi) CloneAndReplaceGuid();
      resource.Name = (resource as IDrillTarget).BuildDrillResourceName(sourceName);
      resource.MarkAsUnsaved();
      SetList setsForConnection = DrillTargetHelper.GetSetsForConnection(Connection, filterProviders, IsPersisted);
      // Inserting at index 0 puts the drill filters ahead of the clone's existing filter sets.
      resource.Query.Filters.Sets.InsertRange(0, setsForConnection.Sets);
      return resource;
    }

    public override void Validate()
    {
      base.Validate();
      // A KPI with no boundary sets fails validation and cannot be saved in that state.
      if (!Query.Boundaries.Sets.Any())
        throw new InvalidResourceStateException("Boundaries are required", ResourcesKpiText.Error_BoundariesRequired);
    }

    public IEnumerable<ResourceDiagnosis> DiagnoseForValidation(IQueryDiagnosisContainerFactory diagnosisContainerFactory)
    {
      // Combines title diagnostics with the query's diagnostics for this connection.
      return TitledResourceExtensions.DiagnoseTitle(this).Concat(Query.GetDiagnosisResults(Connection));
    }
  }
}
