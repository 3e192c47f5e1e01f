using System;
using System.Text.Json.Serialization;
using ObmeDor.Core.DomainModel;
using ObmeDor.SerializationModel;

namespace ObmeDor.UI.Copilot.PipelineSummary;

/// <summary>
/// One step of a pipeline as the assistant sees it. The "stepType" tag names the kind of step.
/// </summary>
[JsonPolymorphic(TypeDiscriminatorPropertyName = "stepType", IgnoreUnrecognizedTypeDiscriminators = true)]
[JsonDerivedType(typeof(CInitialMappingStep), "initial mapping")]
[JsonDerivedType(typeof(CInitialPassThroughStep), "initial pass through")]
[JsonDerivedType(typeof(CMappingStep), "mapping")]
[JsonDerivedType(typeof(CSqlStep), "sql")]
[JsonDerivedType(typeof(CUnionStep), "union")]
[JsonDerivedType(typeof(CAggregateStep), "aggregate")]
[JsonDerivedType(typeof(CUnpivotStep), "unpivot")]
[JsonDerivedType(typeof(CHistoryStep), "history")]
[JsonDerivedType(typeof(CClassificationStep), "classification")]
[JsonDerivedType(typeof(CExternalLookupStep), "external lookup")]
[JsonDerivedType(typeof(CForecastingStep), "forecasting")]
public record CStepDefinition
{
    public StepId Id { get; init; }
    public string Name { get; init; } = string.Empty;
}

/// <summary>
/// A step that also filters, calculates, looks up and removes columns.
/// </summary>
public record CStepWithTransforms : CStepDefinition
{
    public string Filter { get; init; }
    public CCalculation[] Calculations { get; init; } = [];
    public CLookup[] Lookups { get; init; } = [];
    public string[] RemovedColumns { get; init; } = [];
    /// <summary>
    /// Input columns the step expects but the previous step no longer gives.
    /// </summary>
    public CColumn[] MissingInputColumns { get; init; } = [];
}

/// <summary>
/// A stored step with its transforms and its kind's definition.
/// </summary>
public record CStep
{
    public string Name { get; init; } = string.Empty;
    public string Filter { get; init; }
    public CCalculation[] Calculations { get; init; } = [];
    public CLookup[] Lookups { get; init; } = [];
    public string[] UnmappedColumnIds { get; init; } = [];
    public CStepDefinition Definition { get; init; }
}

/// <summary>
/// A calculated column: a SQL expression or a template, with its data type and status.
/// </summary>
public record CCalculation
{
    public string Id { get; init; } = string.Empty;
    public CDataType DataType { get; init; }
    public CDataType DetectedDataType { get; init; }
    public CDataType DataTypeOverride { get; init; }
    public SCalculationStatusType Status { get; init; }
    public string? ErrorMessage { get; init; }
    public CDatabaseObjectName Name { get; init; } = new();
    public string? Expression { get; init; }
    public string? TemplateType { get; init; }
}

/// <summary>
/// The id of a step; a new step sent by the assistant has none (Guid.Empty).
/// </summary>
public readonly record struct StepId(Guid Value);
