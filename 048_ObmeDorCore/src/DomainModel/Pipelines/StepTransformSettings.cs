/*
 * Collects, for a pipeline step, the ordered warehouse transform settings it applies, with the
 * step's Match choosing one handler per step kind. The mapping, SQL, union, aggregate, unpivot and
 * history handlers put the step's own main settings first, then append the shared lookup,
 * calculation, unmap and filter settings from CommonTransforms. History steps also append a
 * reporting transform. Common output, classification, REST and forecasting steps contribute only
 * their own settings.
 */
using System.Collections.Generic;
using Autofac.AttributeExtensions;
using OneOf;
using ObmeDor.Core.DomainModel.Pipelines.Steps;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Settings;

namespace ObmeDor.Core.DomainModel.Pipelines
{
  [SingleInstance(As = new[] { typeof(IStepTransformSettings) })]
  public class StepTransformSettings: IStepTransformSettings
  {
    public IEnumerable<IWarehouseTransformSettings> TransformSettings(IStepState step)
    {
      // Handlers are positional and must follow the order of the step's Match cases.
      // MappingTransforms appears twice, for two step kinds that accept MappingStepStateBase, and
      // the second case gets only the common settings.
      return step.Match(
          MappingTransforms,
          CommonTransforms,
          MappingTransforms,
          SqlTransforms,
          UnionTransforms,
          AggregateTransforms,
          UnpivotTransforms,
          HistoryTransforms,
          CdmTransforms,
          ClassificationTransforms,
          RestTransforms,
          ForecastingTransforms);
    }

    private static IEnumerable<IWarehouseTransformSettings> MappingTransforms(MappingStepStateBase mappingStep)
    {
      // The main mapping settings go first. AddRange then enumerates the lazy CommonTransforms at
      // once, so its four properties are read during this call; for example, a mapping step yields
      // five entries.
      var transforms = new List<IWarehouseTransformSettings>() { mappingStep.MappingSettings };
      transforms.AddRange(CommonTransforms(mappingStep));

      return transforms;
    }

    private static IEnumerable<IWarehouseTransformSettings> SqlTransforms(SqlStepState sqlStep)
    {
      var transforms = new List<IWarehouseTransformSettings>() { sqlStep.SqlStatementSettings };
      transforms.AddRange(CommonTransforms(sqlStep));

      return transforms;
    }

    private static IEnumerable<IWarehouseTransformSettings> UnionTransforms(UnionStepState unionStep)
    {
      var transforms = new List<IWarehouseTransformSettings>() { unionStep.UnionSettings };
      transforms.AddRange(CommonTransforms(unionStep));

      return transforms;
    }

    private static IEnumerable<IWarehouseTransformSettings> AggregateTransforms(AggregateStepState aggregateStep)
    {
      var transforms = new List<IWarehouseTransformSettings>() { aggregateStep.AggregateSettings };
      transforms.AddRange(CommonTransforms(aggregateStep));

      return transforms;
    }
    
    private static IEnumerable<IWarehouseTransformSettings> UnpivotTransforms(UnpivotStepState unpivotStep)
    {
      var transforms = new List<IWarehouseTransformSettings>() { unpivotStep.UnpivotSettings };
      transforms.AddRange(CommonTransforms(unpivotStep));

      return transforms;
    }

    private static IEnumerable<IWarehouseTransformSettings> HistoryTransforms(HistoryStepState historyStep)
    {
      var transforms = new List<IWarehouseTransformSettings>() { historyStep.HistorySettings };
      transforms.AddRange(CommonTransforms(historyStep));

      // Reporting comes after the common settings, giving six entries: history, lookup,
      // calculation, unmap, filter and reporting.
      transforms.Add(HistoryReportingTransform(historyStep.ReportingSettings, historyStep.HistorySettings));

      return transforms;
    }

    private static IWarehouseTransformSettings HistoryReportingTransform(
        IHistoryReportingSettingsState reportingSettings,
        HistorySettings historySettings)
    {
      // Wraps whichever of the three reporting kinds is present (SCD, compensating or
      // snapshotting), paired with the step's history settings.
      return reportingSettings.Match<IWarehouseTransformSettings>(
          settings => new HistoryScdSettings(settings, historySettings),
          settings => new HistoryCompensatingSettings(settings, historySettings),
          settings => new HistorySnapshottingSettings(settings, historySettings));
    }

    private static IEnumerable<IWarehouseTransformSettings> CdmTransforms(CommonOutputStepState cdmStep)
    {
      // Returns only its own settings; no lookup, calculation, unmap or filter settings are added
      // for this kind.
      return new[] { cdmStep.CommonOutputTransformSettings };
    }

    private static IEnumerable<IWarehouseTransformSettings> ClassificationTransforms(ClassificationStepState classificationStep)
    {
      return new[] { classificationStep.ClassificationSettings };
    }

    private static IEnumerable<IWarehouseTransformSettings> RestTransforms(RestStepState restStep)
    {
      return new[] { restStep.RestSettings };
    }

    private static IEnumerable<IWarehouseTransformSettings> ForecastingTransforms(ForecastingStepState forecastingStep)
    {
      return new[] { forecastingStep.ForecastingSettings };
    }

    private static IEnumerable<IWarehouseTransformSettings> CommonTransforms(IStepState baseStep)
    {
      // This is an iterator, so when it is returned directly from Match for the second step kind,
      // the properties are read only as the caller enumerates, and again on each enumeration.
      yield return baseStep.LookupTransformSettings;
      yield return baseStep.CalculationTransformSettings;
      yield return baseStep.UnmapTransformSettings;
      yield return baseStep.FilterSettings;
    }
  }
}
