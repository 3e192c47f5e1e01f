/*
 * Holds the settings for two kinds of calculated column, time zone conversion and SQL expression,
 * plus a hydrated wrapper around the time zone conversion settings. The wrapper forwards its
 * properties to the wrapped object, so any setter called through it changes that object. The
 * wrapper adds resolution of the source and target zones, returned as a Maybe. A fixed zone id is
 * used as it is, and a parameter is looked up, where a marker value redirects to the model time
 * zone. A source taken from the input column reads the zone from the column's date-time type,
 * falling back to the model's reporting zone.
 */
using System;
using System.Collections.Generic;

using Pelvazo.Collections;
using Pelvazo.Collections.MaybeLinq;
using Pelvazo.Cryptography;
using ObmeDor.Core.DomainModel.Parameters;
using ObmeDor.Core.DomainModel.Pipelines.Results;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Helpers;
using ObmeDor.Core.Relational;

namespace ObmeDor.Core.DomainModel.Pipelines.Transforms.Calculation
{
    public class HydratedTimeZoneConversionSettings : IHydratedTimeZoneConversionSettings
    {
        /// <summary>
        /// Held by reference, so callers that keep the original settings see every change made
        /// through this wrapper.
        /// </summary>
        private TimeZoneConversionSettings settings;

        public HydratedTimeZoneConversionSettings(TimeZoneConversionSettings settings)
        {
            this.settings = settings;
        }

        public ColumnId OutputColumnId => settings.OutputColumnId;
        public IDatabaseObjectName Name { get => settings.Name; set => settings.Name = value; }
        public ILocalColumnReference? InputColumn { get => settings.InputColumn; set => settings.InputColumn = value; }
        public OneOf.OneOf<InputColumnTimeZone, ParameterName, GarmeFen.Core.BclTimeZoneId> SourceTimeZoneId { get => settings.SourceTimeZoneId; set => settings.SourceTimeZoneId = value; }
        public OneOf.OneOf<ParameterName, GarmeFen.Core.BclTimeZoneId> TargetTimeZoneId { get => settings.TargetTimeZoneId; set => settings.TargetTimeZoneId = value; }
        public ColumnId? ParentColumnId { get => settings.ParentColumnId; set => settings.ParentColumnId = value; }
        public DataType? DetectedDataType { get => settings.DetectedDataType; set => settings.DetectedDataType = value; }
        public bool AnalyticsPopulated { get => settings.AnalyticsPopulated; set => settings.AnalyticsPopulated = value; }
        public CalculationStatus Status { get => settings.Status; set => settings.Status = value; }
        /// <summary>
        /// Time zone conversions report no pipeline dependencies.
        /// </summary>
        public IReadOnlyList<IPipelineReference> Dependencies => Array.Empty<IPipelineReference>();
        public DataType? DataTypeOverride { get => settings.DataTypeOverride; set => settings.DataTypeOverride = value; }

        /// <summary>
        /// Recomputed from the wrapped settings on every read.
        /// </summary>
        public DataType? FinalDataType => settings.FinalDataType();

        /// <summary>
        /// Replaces the input column reference with its latest form in the given pre-calculation
        /// schema; a null reference stays null.
        /// </summary>
        public void UpdateInputColumnReference(IPipelineTableSchema preCalculationSchema)
        {
            InputColumn = InputColumn?.GetLatestReference(preCalculationSchema);
        }

        /// <summary>
        /// There are three source cases: read from the input column, resolved from a named
        /// parameter, or a fixed zone that is wrapped as a present value.
        /// </summary>
        public Pelvazo.Collections.Maybe<GarmeFen.Core.BclTimeZoneId> ResolveSourceTimeZoneId(IPipelineTableSchema inputSchema, IParameterResolver parameters)
        {
            return SourceTimeZoneId.Match(
                fromInputColumn => GetTimeZoneIdFromInputColumn(inputSchema, parameters),
                parameterName => ResolveTimeZoneParameter(parameters, parameterName),
                timeZoneId => new Pelvazo.Collections.Maybe<GarmeFen.Core.BclTimeZoneId>(timeZoneId, true));
        }

        /// <summary>
        /// The target has no input-column case, and a fixed zone converts to a present Maybe.
        /// </summary>
        public Pelvazo.Collections.Maybe<GarmeFen.Core.BclTimeZoneId> ResolveTargetTimeZoneId(IParameterResolver parameters)
        {
            return TargetTimeZoneId.Match(
                parameterName => ResolveTimeZoneParameter(parameters, parameterName),
                timeZoneId => (Pelvazo.Collections.Maybe<GarmeFen.Core.BclTimeZoneId>)timeZoneId);
        }

        /// <summary>
        /// Returns empty when the parameter is not found. If the parameter's value equals the
        /// use-model-time-zone marker, the model time zone parameter is resolved instead, and the
        /// result is empty if that one is missing too. Otherwise the parameter's value is taken as
        /// the zone id.
        /// </summary>
        private static Pelvazo.Collections.Maybe<GarmeFen.Core.BclTimeZoneId> ResolveTimeZoneParameter(IParameterResolver parameters, ParameterName parameterName)
        {
            return parameters.Resolve(parameterName).SelectMaybe(p =>
                p.Value == UseModelTimeZoneParameter.Id
                    ? parameters.Resolve(new ParameterName(ModelParameterNames_NonLocal.TimeZone)).Select(modelParameter => new GarmeFen.Core.BclTimeZoneId(modelParameter.Value))
                    : (Pelvazo.Collections.Maybe<GarmeFen.Core.BclTimeZoneId>)new GarmeFen.Core.BclTimeZoneId(p.Value));
        }

        /// <summary>
        /// Returns empty when there is no input column, when the column does not resolve in the
        /// schema, or when its type is not a date-time type. A date-time column with a zone gives
        /// that zone, and one without a zone falls back to the model reporting zone.
        /// </summary>
        private Pelvazo.Collections.Maybe<GarmeFen.Core.BclTimeZoneId> GetTimeZoneIdFromInputColumn(IPipelineTableSchema inputSchema, IParameterResolver parameters)
        {
            return InputColumn
                .Maybe()
                .SelectMany(inputColumn => inputColumn.Resolve(inputSchema).Maybe(), (inputColumn, resolvedColumn) => new { inputColumn, resolvedColumn = resolvedColumn })
                .SelectMany(a => (a.resolvedColumn.DataType as DateTimeDataType).Maybe(), (a, dateTimeDataType) =>
                {
                    return dateTimeDataType.TimeZoneId.Maybe(tz => new GarmeFen.Core.BclTimeZoneId(tz))
                        .Or(() => GetReportingTimeZone(parameters));
                });
        }

        /// <summary>
        /// Unlike ResolveTimeZoneParameter, this throws InvalidOperationException instead of
        /// returning empty when the model time zone parameter is missing.
        /// </summary>
        private static GarmeFen.Core.BclTimeZoneId GetReportingTimeZone(IParameterResolver parameters)
        {
            var modelTimeZone = parameters.Resolve(new ParameterName(ModelParameterNames_NonLocal.TimeZone));

            return modelTimeZone.Select(p => new GarmeFen.Core.BclTimeZoneId(p.Value)).OrThrow(new InvalidOperationException("Model time zone parameter not found"));
        }
    }

    public partial class TimeZoneConversionSettings : ICalculationSettings
    {
        /// <summary>
        /// Given a default InputColumnTimeZone and a ParameterName for the model time zone, a new
        /// conversion takes its source zone from the input column and its target zone from the
        /// model time zone parameter. It starts with status Untested.
        /// </summary>
        public TimeZoneConversionSettings(ColumnId id, IDatabaseObjectName name)
            : this(id, name, null, default(InputColumnTimeZone), new ParameterName(ModelParameterNames_NonLocal.TimeZone), CalculationStatus.Untested, null, null, false, null)
        {
        }

        public ILocalColumnReference? InputColumn { get; set; }
        /// <summary>
        /// A union of the three ways to give the source zone; the hydrated wrapper resolves it in
        /// ResolveSourceTimeZoneId.
        /// </summary>
        public OneOf.OneOf<InputColumnTimeZone, ParameterName, GarmeFen.Core.BclTimeZoneId> SourceTimeZoneId { get; set; }
        public OneOf.OneOf<ParameterName, GarmeFen.Core.BclTimeZoneId> TargetTimeZoneId { get; set; }

        /// <summary>
        /// Fixed at construction, while the name and the other settings stay settable.
        /// </summary>
        public ColumnId OutputColumnId { get; }
        public IDatabaseObjectName Name { get; set; }
        public CalculationStatus Status { get; set; }
        public DataType? DetectedDataType { get; set; }
        public DataType? DataTypeOverride { get; set; }
        public ColumnId? ParentColumnId { get; set; }
        public bool AnalyticsPopulated { get; set; }
    }

    public partial class SqlExpressionCalculationSettings : ICalculationSettings
    {
        /// <summary>
        /// Wraps the display name as a database object name and delegates to the next constructor.
        /// </summary>
        public SqlExpressionCalculationSettings(ColumnId id, DisplayName name)
            : this(id, new DatabaseObjectName(name))
        {
        }

        /// <summary>
        /// A new expression starts with empty text, no dependencies, the Normal calculation type
        /// and Untested status.
        /// </summary>
        public SqlExpressionCalculationSettings(ColumnId id, IDatabaseObjectName name)
            : this(id, name, "", Array.Empty<IPipelineReferenceState>(), CalculationType.Normal, CalculationStatus.Untested, null, null, false, null, string.Empty, string.Empty)
        {
        }

        public CalculationType CalculationType { get; set; }
        public string Expression { get; set; }

        public ColumnId OutputColumnId { get; }
        public IDatabaseObjectName Name { get; set; }
        public CalculationStatus Status { get; set; }
        public DataType? DetectedDataType { get; set; }
        public DataType? DataTypeOverride { get; set; }
        public ColumnId? ParentColumnId { get; set; }
        public bool AnalyticsPopulated { get; set; }
        /// <summary>
        /// Pipeline references that the expression depends on; the convenience constructors start
        /// it empty.
        /// </summary>
        public List<IPipelineReferenceState> Dependencies { get; set; }
        public string IncrementalOverrideCondition { get; set; }
        public string Prompt { get; set; }
    }
}
