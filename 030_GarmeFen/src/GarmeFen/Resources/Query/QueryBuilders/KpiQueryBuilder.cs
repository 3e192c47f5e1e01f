/*
 * Builds a KPI query by adding filters, pins, boundaries and layers to the KpiQuery it wraps.
 * Single filter and boundary sets go through QueryBuilder's override of AddToSetList, which
 * refreshes the query's dimensionality afterwards. Layers and the template-built boundaries use
 * AddToSetListWithoutValidation instead. Each added pin gets a placeholder @Previous formula when
 * its template declares that field but holds no formula for it, and has ShowPrevious read from its
 * @ShowPrevious value.
 */
namespace GarmeFen.Resources.Query.QueryBuilders;

using System.Linq;
using GarmeFen.Core.Localization;
using Pelvazo.Query.QueryParts.TemplateInstances;
using GarmeFen.Core.Resources.DataSources;
using Pelvazo.Olap.Query;
using Pelvazo.Query;
using Pelvazo.Query.QueryParts;
using Pelvazo.Text;
using static Pelvazo.Collections.CollectionExtensions;

public class KpiQueryBuilder : QueryBuilder
{
  /// <summary>
  /// Null when Query holds anything other than a KpiQuery.
  /// </summary>
  public KpiQuery KpiQuery => Query as KpiQuery;

  public KpiQueryBuilder(KpiQuery kpiQuery, ICubeConnectionInfo connectionInfo) : base(kpiQuery, connectionInfo)
  {
    Query = kpiQuery;
  }

  public virtual int AddFilterSet(ISet set, int index)
    => AddToSetList(KpiQuery.Filters, set, index);
  public virtual int AddFilterSets(SetList sets, int index)
    => AddToSetList(KpiQuery.Filters, sets, index);

  /// <summary>
  /// Unlike AddPinAt, this always appends and does not refresh dimensionality.
  /// </summary>
  public void AddPinWithoutValidation(KpiPinTemplateInstance kpiPin)
  {
    KpiQuery.Pins.Add(kpiPin);
    AddDummyPrevious(kpiPin);
  }

  public void AddPinAt(int index, KpiPinTemplateInstance kpiPin)
  {
    // An index outside 0..Count-1 appends: with 3 pins, index 1 inserts before the second pin,
    // while index 3, 7 or -1 adds at the end.
    if (index >= 0 && index < KpiQuery.Pins.Count)
    {
      KpiQuery.Pins.Insert(index, kpiPin);
    }
    else
    {
      KpiQuery.Pins.Add(kpiPin);
    }

    AddDummyPrevious(kpiPin);

    this.Query.TryRefreshDimensionalityIfUnbroken(Connection);

    return;
  }

  private static void AddDummyPrevious(KpiPinTemplateInstance kpiPin)
  {
    var previous = kpiPin.GetInstanceValue("@Previous") as FormulaMember;

    // Because of the `as` cast, a stored value that is not a FormulaMember also counts as missing
    // and is replaced. The placeholder is a WhenTrueElse formula over the Null template, captioned
    // from the pin name and the field's name.
    if (previous is null && kpiPin.Fields.ContainsKey("@Previous"))
    {
      previous = new FormulaMember(new Formula(FormulaType.WhenTrueElse,
          TemplateInstanceCreation.CreateTemplateInstance(SystemResources.Null)), new LocalizableString(TemplateInstanceText.ReferenceableTemplateFormula.FormatWith(kpiPin.Name, kpiPin.Fields["@Previous"].Name)));
      kpiPin.SetInstanceValue("@Previous", previous);
    }

    var showPrevious = kpiPin.GetInstanceValue("@ShowPrevious");
    // A missing or null value gives false; a non-null value that is not a bool throws when
    // unboxed.
    kpiPin.ShowPrevious = showPrevious is not null && (bool)showPrevious;
  }

  public KpiQueryBuilder AddMinimumAndMaximum(double min, double max)
  {
    var minMax = QueryBuilderHelper.CreateTemplateBuilder(this, SystemResources.MinimumAndMaximum)
      .AddToFormula("@Minimum", QueryPart.ToQueryPart(min))
      .AddToFormula("@Maximum", QueryPart.ToQueryPart(max))
      .MeasuresDimensionality();

    AddToSetListWithoutValidation(KpiQuery.Boundaries, (ISet)minMax.TemplateInstance, -1);

    return this;
  }

  public KpiQueryBuilder AddBoundaries(params double[] values)
  {
    // @Boundaries holds the count and @Boundaries1..N the values: for {10, 20}, @Boundaries is 2,
    // @Boundaries1 is 10 and @Boundaries2 is 20.
    var numericBoundaries = QueryBuilderHelper.CreateTemplateBuilder(this, SystemResources.Boundaries)
      .AssignValue("@Boundaries", values.Length)
      .MeasuresDimensionality();

    values.ForEach((v, i) =>
    {
      numericBoundaries.AssignValue("@Boundaries" + (i + 1).ToString(), new FormulaMember(QueryPart.ToQueryPart(v)));
    });
    AddToSetListWithoutValidation(KpiQuery.Boundaries, (ISet)numericBoundaries.TemplateInstance, -1);
    return this;
  }

  public int AddBoundarySet(ISet set, int index)
    => AddToSetList(KpiQuery.Boundaries, set, index);
  public int AddBoundarySet(int index, params ISetComponent[] setComponentParams)
    => AddToSetList(KpiQuery.Boundaries, setComponentParams, index);
  public int AddBoundarySets(SetList sets, int index)
    => AddToSetList(KpiQuery.Boundaries, sets, index);
  public int AddLayerSet(ISet set, int index = -1)
    => AddToSetListWithoutValidation(KpiQuery.Layers, set, index);
}
