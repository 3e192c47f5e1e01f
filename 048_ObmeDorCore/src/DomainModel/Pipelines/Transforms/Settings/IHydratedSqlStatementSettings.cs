/*
 * Hydrated settings of a SQL statement transform: the tokenized statement, its validation status
 * and nullable message, a settable detected schema, dependencies and per-column settings. The
 * status changes only through the three Mark methods, and only the invalid one takes a message.
 */
using ObmeDor.Core.DomainModel.Pipelines.Results;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Helpers;
using ObmeDor.Core.Relational;
using ObmeDor.Core.Relational.Query;
using System.Collections.Generic;

namespace ObmeDor.Core.DomainModel.Pipelines.Transforms.Settings
{
    public interface IHydratedSqlStatementSettings
    {
        IPipelineTableSchema DetectedSchema { get; set; }

        SqlExpressionStatus ExpressionStatus { get; }
        string? ValidationMessage { get; }
        IReadOnlyList<IPipelineReference> Dependencies { get; }
        ITokenizedSqlStatement SqlStatement { get; }

        /// <summary>
        /// Both setters take the whole statement text, one with column renames already applied and
        /// one without tokens.
        /// </summary>
        void ApplyColumnRenames(string statementWithRenames);

        void SetTokenlessExpression(string statementWithoutTokens);

        bool StatementHasChanged { get; }

        void MarkStateAsValid();

        void MarkStateAsInvalid(string message);

        void MarkStateAsIndeterminate();

        SqlColumnSettings GetColumnSettings(ColumnId columnId);

        void AddSettings(SqlColumnSettings settings);
    }
}
