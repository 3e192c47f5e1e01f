/*
 * Assembles a column summary builder for one pipeline. The constructor holds builders and a judge
 * that are reused across pipelines. Create gathers each step's lookup and calculation settings and
 * wraps them in two pipeline-specific helpers. It then joins those helpers with the shared
 * services into the builder it returns. A new builder comes from every Create call.
 */
using ObmeDor.UI.Models.Step.SummaryBuilders;
using Pelvazo.Web.Core.Models.Summaries;
using System.Collections.Generic;
using System.Linq;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Settings;
using ObmeDor.Serialization;

namespace ObmeDor.UI.Models.Pipeline;

public class PipelineSchemaColumnSummaryBuilderFactory : IPipelineSchemaColumnSummaryBuilderFactory
{
  public PipelineSchemaColumnSummaryBuilderFactory(
    LookupSettingsSummaryBuilder lookupSettingsBuilder,
    CalculationSettingsSummaryBuilder calculationSettingsBuilder,
    IMeasureAnalyticsSummaryBuilder measureAnalyticsSummaryBuilder,
    IAttributeAnalyticsSummaryBuilder attributeAnalyticsSummaryBuilder,
    IWarehouseOnlyModelJudge warehouseOnlyModelJudge)
  {
    this.lookupSettingsBuilder = lookupSettingsBuilder;
    this.calculationSettingsBuilder = calculationSettingsBuilder;
    this.measureAnalyticsSummaryBuilder = measureAnalyticsSummaryBuilder;
    this.attributeAnalyticsSummaryBuilder = attributeAnalyticsSummaryBuilder;
    this.warehouseOnlyModelJudge = warehouseOnlyModelJudge;
  }

  /// <summary>
  /// Create reads the pipeline's steps on each call, so every call reflects the current step list.
  /// </summary>
  public IPipelineSchemaColumnSummaryBuilder Create(IPipeline pipeline)
  {
    // The list holds one entry per step, in step order. ToList materializes the projection once,
    // so the helpers below share one snapshot instead of re-running the Select.
    List<IHydratedLookupTransformSettings> hydratedLookupSettings = pipeline.Steps
      .Select(s => s.LookupTransformSettings)
      .ToList();
    // The calculation settings follow the same one-entry-per-step rule and step order as the
    // lookup settings.
    IReadOnlyList<IHydratedCalculationTransformSettings> hydratedCalculationSettings = pipeline.Steps
      .Select(s => s.CalculationTransformSettings)
      .ToList();
    // The kind name provider and the settings summary builder get the same two lists. That lets
    // both resolve a column against the same per-step settings.
    InterestingColumnSettingsFriendlyKindNameProvider friendlyKindNameProvider = new InterestingColumnSettingsFriendlyKindNameProvider(hydratedLookupSettings, hydratedCalculationSettings);
    PipelineColumnSettingsSummaryBuilder columnSettingsSummaryBuilder = new PipelineColumnSettingsSummaryBuilder(hydratedLookupSettings, hydratedCalculationSettings, lookupSettingsBuilder, calculationSettingsBuilder);
    return new PipelineSchemaColumnSummaryBuilder(pipeline, friendlyKindNameProvider, columnSettingsSummaryBuilder, measureAnalyticsSummaryBuilder, attributeAnalyticsSummaryBuilder, warehouseOnlyModelJudge);
  }

  /// <summary>
  /// These fields are set only by the constructor and go into every builder that Create produces.
  /// </summary>
  private readonly LookupSettingsSummaryBuilder lookupSettingsBuilder;
  private readonly CalculationSettingsSummaryBuilder calculationSettingsBuilder;
  private readonly IMeasureAnalyticsSummaryBuilder measureAnalyticsSummaryBuilder;
  private readonly IAttributeAnalyticsSummaryBuilder attributeAnalyticsSummaryBuilder;
  private readonly IWarehouseOnlyModelJudge warehouseOnlyModelJudge;
}
