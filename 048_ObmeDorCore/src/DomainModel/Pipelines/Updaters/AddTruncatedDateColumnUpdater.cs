/*
 * Adds a calculated column that truncates a date-time column to a date. It builds a
 * TimeZoneConversionSettings from the source column and hands it to the calculation updater. The
 * new column's name is a default text formatted with the source column's display name and passed
 * through the model's column name checker. The source and target time zones are pipeline parameter
 * names resolved from the pipeline's parameters.
 */
using OneOf;
using Pelvazo.Collections;
using ObmeDor.Core.DomainModel.Parameters;
using ObmeDor.Core.DomainModel.Pipelines.Steps;
using ObmeDor.Core.DomainModel.Pipelines.Transforms;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Calculation;
using ObmeDor.Core.DomainModel.Validation.Model;
using ObmeDor.Core.Relational;
using Pelvazo.Text;

namespace ObmeDor.Core.DomainModel.Pipelines.Updaters
{
  public class AddTruncatedDateColumnUpdater : IAddTruncatedDateColumnUpdater
  {
    private readonly IAddCalculationUpdater addCalculationUpdater;
    private readonly IModelNameCheckerFactory modelNameCheckerFactory;
    private readonly IPipelineParametersProvider pipelineParametersProvider;

    public AddTruncatedDateColumnUpdater(IAddCalculationUpdater addCalculationUpdater,
                                         IModelNameCheckerFactory modelNameCheckerFactory,
                                         IPipelineParametersProvider pipelineParametersProvider)
    {
      this.addCalculationUpdater = addCalculationUpdater;
      this.modelNameCheckerFactory = modelNameCheckerFactory;
      this.pipelineParametersProvider = pipelineParametersProvider;
    }

    /// <summary>
    /// Requires the pipeline to have time zone parameters. The new column gets dateColumnId, and
    /// dateTimeColumnId is recorded as its parent.
    /// </summary>
    public void AddTruncatedDateColumn(IPipeline pipeline, IStep step, ColumnId dateTimeColumnId, ColumnId dateColumnId)
    {
      IColumn dateTimeColumn = step.GetPreCalculationSchema()[dateTimeColumnId];
      IDatabaseObjectName dateValueName = CreateDatabaseObjectName(dateTimeColumn);
      // The result type is forced to Date while the detected input type is DateTime. Status is set
      // to Valid directly rather than left for testing.
      TimeZoneConversionSettings calcWithClause = new TimeZoneConversionSettings(dateColumnId, dateValueName)
      {
        DataTypeOverride = new DateDataType(),
        DetectedDataType = new DateTimeDataType(),
        SourceTimeZoneId =
          GetSourceTimeZoneParameterName(pipeline),
        TargetTimeZoneId = (OneOf<ParameterName, GarmeFen.Core.BclTimeZoneId>)
          GetTargetTimeZoneParameterName(pipeline),
        InputColumn = new
          LocalColumnReference(dateTimeColumn),
        ParentColumnId = dateTimeColumnId,
        Status = CalculationStatus.Valid
      };

      addCalculationUpdater.AddCalculation(pipeline, step, calcWithClause);
    }

    /// <summary>
    /// SourceTimeZone is preferred and TimeZone is the fallback. The fallback's OrThrow is
    /// evaluated as an argument before Or runs, so a missing TimeZone parameter throws even when
    /// SourceTimeZone resolves.
    /// </summary>
    private ParameterName GetSourceTimeZoneParameterName(IPipeline pipeline) =>
      ResolveTimeZoneParameter(pipeline, ModelParameterNames_NonLocal.SourceTimeZone)
        .Or(ResolveTimeZoneParameter(pipeline,
          ModelParameterNames_NonLocal.TimeZone)
          .OrThrow(new System.InvalidOperationException("Model time zone parameter not found")))
        .Name;

    private ParameterName GetTargetTimeZoneParameterName(IPipeline pipeline) =>
      ResolveTimeZoneParameter(pipeline, ModelParameterNames_NonLocal.TimeZone)
        .OrThrow(new System.InvalidOperationException("Model time zone parameter not found"))
        .Name;

    /// <summary>
    /// A new ParameterResolver is built over the pipeline's current parameters on every call, so
    /// each lookup sees the latest parameter list.
    /// </summary>
    private Maybe<ObmeDor.Core.DomainModel.Parameters.IParameter> ResolveTimeZoneParameter(IPipeline pipeline, string parameterName)
    {
      System.Collections.Generic.IReadOnlyList<ObmeDor.Core.DomainModel.Parameters.IParameter> pipelineParameters = pipelineParametersProvider.ParametersFor(pipeline);
      ParameterResolver parameterResolver = new(pipelineParameters);
      return parameterResolver.Resolve(new ParameterName(parameterName));
    }

    private IDatabaseObjectName CreateDatabaseObjectName(IColumn dateTimeColumn)
    {
      DisplayName displayValue = new((string)ColumnDefaultsText.TruncatedDate_DefaultName.FormatWith(dateTimeColumn.Name.Display));
      DatabaseName dateValueName = GetDateValueDatabaseName(displayValue);
      // If the checker returns the display text unchanged, only the display name is stored.
      // Otherwise the checked value is kept as a separate database name.
      return dateValueName.Value == displayValue.Value
        ? new DatabaseObjectName(displayValue)
        : new DatabaseObjectName(displayValue, dateValueName);
    }

    private DatabaseName GetDateValueDatabaseName(string name) =>
      new(modelNameCheckerFactory.CreateColumnNameChecker().GetValidName(name));
  }
}
