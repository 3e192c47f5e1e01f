/*
 * Full constructors of three calculated-column settings kinds. Each copies its arguments
 * one-to-one into properties with no checks or defaults, so argument order is all that ties a
 * caller's values to the right property. All three share the output column id, name, status, data
 * type and analytics fields, and each adds what its own kind needs.
 */
using System.Collections.Generic;
using System.Linq;
using ObmeDor.CalculationTemplates;
using ObmeDor.Core.DomainModel.Parameters;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Calculation.Template;
using ObmeDor.Core.Relational;

namespace ObmeDor.Core.DomainModel.Pipelines.Transforms.Calculation;

// The full constructors of the calculated column settings (their other parts), in the argument order
// their callers (the short constructors and the serialization converters) use.

public partial class SqlExpressionCalculationSettings
{
    public SqlExpressionCalculationSettings(ColumnId id, IDatabaseObjectName name, string expression,
        IEnumerable<IPipelineReferenceState> dependencies, CalculationType calculationType, CalculationStatus status,
        DataType? detectedDataType, DataType? dataTypeOverride, bool analyticsPopulated, ColumnId? parentColumnId,
        string incrementalOverrideCondition, string prompt)
    {
        OutputColumnId = id;
        Name = name;
        Expression = expression;
        // The only argument copied rather than kept: ToList takes a snapshot, so later changes to
        // the caller's sequence don't reach these settings, and a null sequence throws
        // ArgumentNullException here.
        Dependencies = dependencies.ToList();
        CalculationType = calculationType;
        Status = status;
        DetectedDataType = detectedDataType;
        DataTypeOverride = dataTypeOverride;
        AnalyticsPopulated = analyticsPopulated;
        ParentColumnId = parentColumnId;
        IncrementalOverrideCondition = incrementalOverrideCondition;
        Prompt = prompt;
    }
}

public partial class TimeZoneConversionSettings
{
    /// <summary>
    /// The source zone is one of three alternatives and the target one of two, each held as a OneOf
    /// union; the input column may be null.
    /// </summary>
    public TimeZoneConversionSettings(ColumnId id, IDatabaseObjectName name, ILocalColumnReference? inputColumn,
        OneOf.OneOf<InputColumnTimeZone, ParameterName, GarmeFen.Core.BclTimeZoneId> sourceTimeZoneId,
        OneOf.OneOf<ParameterName, GarmeFen.Core.BclTimeZoneId> targetTimeZoneId, CalculationStatus status,
        DataType? detectedDataType, DataType? dataTypeOverride, bool analyticsPopulated, ColumnId? parentColumnId)
    {
        OutputColumnId = id;
        Name = name;
        InputColumn = inputColumn;
        SourceTimeZoneId = sourceTimeZoneId;
        TargetTimeZoneId = targetTimeZoneId;
        Status = status;
        DetectedDataType = detectedDataType;
        DataTypeOverride = dataTypeOverride;
        AnalyticsPopulated = analyticsPopulated;
        ParentColumnId = parentColumnId;
    }
}

public partial class CalculationTemplateSettings
{
    /// <summary>
    /// Unlike the other two, this takes the detected type, the override and the parent id as
    /// non-nullable values, and keeps the settings list by reference instead of copying it.
    /// </summary>
    public CalculationTemplateSettings(ColumnId id, IDatabaseObjectName name, CalculationTemplateId templateId,
        IReadOnlyList<ICalculationTemplateSetting> settings, CalculationStatus status, DataType detectedDataType,
        DataType dataTypeOverride, bool analyticsPopulated, ColumnId parentColumnId)
    {
        OutputColumnId = id;
        Name = name;
        TemplateId = templateId;
        Settings = settings;
        Status = status;
        DetectedDataType = detectedDataType;
        DataTypeOverride = dataTypeOverride;
        AnalyticsPopulated = analyticsPopulated;
        ParentColumnId = parentColumnId;
    }
}
