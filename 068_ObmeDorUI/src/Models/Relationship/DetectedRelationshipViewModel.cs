using System;
using System.Collections.Generic;
using Pelvazo.Attributes;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Filter;
using ObmeDor.Core.Relational;
using ObmeDor.Core.Relational.Profiling;

namespace ObmeDor.UI.Models.Relationship;

// Written from their callers: DetectedRelationshipsViewModelFactory builds them from a detected
// relationship (positional arguments, in the order of its members) and reads them back
// (ForeignKeyId, PrimaryKeyId, DetectionOrigin, DetectionScore, Name, Mappings, ToDomainModel);
// RelationshipController's DetectRelationships returns them to the client.

/// <summary>
/// A relationship found between two pipelines, with the column pairs it joins on.
/// </summary>
[UsedInTypeScript]
public record DetectedRelationshipViewModel(
    string Name,
    Guid PrimaryKeyId,
    string PrimaryKeyName,
    Guid ForeignKeyId,
    string ForeignKeyName,
    RelationshipOrigin DetectionOrigin,
    double DetectionScore,
    IReadOnlyList<CandidateColumnsViewModel> Mappings);

/// <summary>
/// One column pair of a detected relationship: the foreign-key pipeline's column and the
/// primary-key pipeline's column.
/// </summary>
[UsedInTypeScript]
public record CandidateColumnsViewModel(LocalColumnReferenceViewModel ForeignKey, ColumnReferenceStateViewModel PrimaryKey)
{
    /// <summary>
    /// The mapping of the two columns, as the detection gave it (column operands on both sides).
    /// </summary>
    public IDetectedRelationshipMapping ToDomainModel() => new DetectedRelationshipMapping(
        new FlexibleRelationshipForeignKeyColumnClauseExpression(new LocalColumnReference(ForeignKey.ColumnId, ForeignKey.Name, ForeignKey.DatabaseName)),
        new FlexibleRelationshipPrimaryKeyColumnClauseExpressionState(new ColumnReferenceState(PrimaryKey.ColumnId, PrimaryKey.Name, PrimaryKey.DatabaseName)));
}

[UsedInTypeScript]
public record LocalColumnReferenceViewModel(ColumnId ColumnId, DisplayName Name, DatabaseName DatabaseName);

[UsedInTypeScript]
public record ColumnReferenceStateViewModel(ColumnId ColumnId, DisplayName Name, DatabaseName DatabaseName);
