/*
 * Carries a view data type, with optional length, time zone and picklist pipeline details.
 */
using Pelvazo.Attributes;
using GarmeFen.Core.Persistence;
using ObmeDor.UI.Models.Pipeline;

namespace ObmeDor.UI.Models.Shared;

[UsedInTypeScript]
public record DataTypeViewModel(
    DataType Type,
    int? Length = null,
    string? TimeZone = null,
    PipelineReferenceViewModel? PicklistPipeline = null,
    PicklistKind? PicklistPipelineKind = null);
