/*
 * Step records, each passing a fixed kind string ("mapping", "sql" or "union") to the
 * CStepDefinition base constructor.
 */
using ObmeDor.CubeModel;
using System;
using System.Collections.Generic;
using ObmeDor.SerializationModel;

namespace ObmeDor.UI.Controllers.Copilot.Tools.CopilotSerializedTypes;

public record CMappingStep(List<CColumn> ColumnMappings) : CStepDefinition("mapping");

/// <summary>
/// Keeps input column mappings apart from the resulting output schema; the statement and message
/// may be null.
/// </summary>
public record CSqlStep(
    SSqlExpressionStatus ExpressionStatus,
    string? ValidationMessage,
    List<CColumn> ColumnMappings,
    List<CColumn> OutputSchema,
    string? SqlStatement
) : CStepDefinition("sql");

public record CUnionStep(Guid UnionPipeline, List<CUnionMapping> Mappings) : CStepDefinition("union");

/// <summary>
/// Being abstract, this type needs derived records to supply the UnionType string.
/// </summary>
public abstract record CUnionMapping(string UnionType);
