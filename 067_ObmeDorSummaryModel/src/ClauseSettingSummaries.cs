/*
 * Immutable records for clause trees. A group holds child nodes and the logical operator that
 * joins them; a leaf compares a column or an expression with a value. Filter and relationship
 * clauses name columns by id, while loader clauses name them by column name and have their own
 * expression records. Classification rules have a tree of their own. A lookup is a path of
 * relationship references, each with a last known state that is either cube mappings or a flexible
 * clause tree.
 */
using System.Collections.Generic;

namespace ObmeDor.SummaryModel
{
    // Summaries of filter, loader-filter, relationship and classification clauses, and of the
    // lookup paths they belong to.

    public record ClauseGroupSettingSummary(IReadOnlyList<IClauseNodeSettingSummary> Children, string LogicalOperator)
        : IClauseNodeSettingSummary;

    /// <summary>
    /// Not and Operator are kept as text.
    /// </summary>
    public record FilterClauseSettingSummary(string ColumnId, string Not, string Operator, IClauseExpressionSettingSummary Value)
        : IClauseNodeSettingSummary;

    /// <summary>
    /// Names its column by name rather than by id, and its value is a loader expression.
    /// </summary>
    public record LoaderClauseSettingSummary(string ColumnName, string Not, string Op, ILoaderClauseExpressionSettingSummary Value)
        : IClauseNodeSettingSummary;

    /// <summary>
    /// Both sides of the comparison are expressions, so either side can be a column, a literal or a
    /// parameter.
    /// </summary>
    public record RelationshipClauseSettingSummary(
        IClauseExpressionSettingSummary ForeignKeyExpression,
        string Not,
        string Operator,
        IClauseExpressionSettingSummary PrimaryKeyExpression)
        : IClauseNodeSettingSummary;

    public record ColumnClauseExpressionSettingSummary(string ColumnId) : IClauseExpressionSettingSummary;

    public record LiteralClauseExpressionSettingSummary(string Value) : IClauseExpressionSettingSummary;

    public record ParameterClauseExpressionSettingSummary(ParameterSettingSummary Parameter) : IClauseExpressionSettingSummary;

    public record ColumnLoaderClauseExpressionSettingSummary(string ColumnName) : ILoaderClauseExpressionSettingSummary;

    public record LiteralLoaderClauseExpressionSettingSummary(string Value) : ILoaderClauseExpressionSettingSummary;

    public record ParameterLoaderClauseExpressionSettingSummary(ParameterSettingSummary Parameter) : ILoaderClauseExpressionSettingSummary;

    /// <summary>
    /// The condition is always a group, so the root of every rule is a group.
    /// </summary>
    public record ClassificationRuleSummary(string Label, ClassificationClauseGroupSummary Condition);

    /// <summary>
    /// A group is itself a clause, so groups can nest.
    /// </summary>
    public record ClassificationClauseGroupSummary(IReadOnlyList<ClassificationClauseSummary> Children, string LogicalOperator)
        : ClassificationClauseSummary;

    public record ClassificationColumnClauseSummary(string ColumnId, string Value, string Not, string Condition)
        : ClassificationClauseSummary;

    // Lookups

    public record LookupSettingSummary(
        IReadOnlyList<LookupPathPartSettingSummary> PathParts,
        string LookupColumnId,
        CreatingOutputColumnSettingSummary OutputColumn);

    public record LookupPathPartSettingSummary(RelationshipReferenceSettingSummary RelationshipReference);

    /// <summary>
    /// Names the primary-key pipeline and the relationship state last seen for it.
    /// </summary>
    public record RelationshipReferenceSettingSummary(string PrimaryKeyPipelineId, ILastKnownRelationshipStateSummary LastKnownState);

    /// <summary>
    /// Each mapping pairs a foreign-key column id with a primary-key column id.
    /// </summary>
    public record LastKnownCubeRelationshipStateSettingSummary(IReadOnlyList<CubeRelationshipMappingsSummary> Mappings)
        : ILastKnownRelationshipStateSummary;

    /// <summary>
    /// A flexible relationship is stored as the root of its clause tree.
    /// </summary>
    public record LastKnownFlexibleRelationshipStateSummary(IClauseNodeSettingSummary RootClauseGroup)
        : ILastKnownRelationshipStateSummary;

    public record CubeRelationshipMappingsSummary(string ForeignKeyColumnId, string PrimaryKeyColumnId);
}
