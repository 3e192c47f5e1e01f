/*
 * Wraps stored SQL statement settings and exposes the statement, its tokens as pipeline
 * references, and its validation status. StatementHasChanged records whether the statement was
 * edited after the schema was last detected: both statement edits set it, and assigning
 * DetectedSchema clears it. The Mark methods set the validation status, and only the invalid case
 * keeps a message.
 */
using System.Collections.Generic;
using System.Linq;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Helpers;
using ObmeDor.Core.Relational;
using ObmeDor.Core.Relational.Query;

namespace ObmeDor.Core.DomainModel.Pipelines.Transforms.Settings
{
    public class HydratedSqlStatementSettings : IHydratedSqlStatementSettings
    {
        private SqlStatementSettings state;
        private IPipelineReferenceFactory pipelineReferenceFactory;

        public HydratedSqlStatementSettings(SqlStatementSettings state, IPipelineReferenceFactory pipelineReferenceFactory)
        {
            this.state = state;
            this.pipelineReferenceFactory = pipelineReferenceFactory;
        }

        public Results.IPipelineTableSchema? DetectedSchema
        {
            get => state.DetectedSchema;
            // Storing a detected schema counts as catching up with the current statement, so the
            // change flag is reset here.
            set
            {
                state.DetectedSchema = value;
                state.StatementHasChanged = false;
            }
        }

        public SqlExpressionStatus ExpressionStatus => state.ExpressionStatus;

        public string? ValidationMessage => state.ValidationMessage;

        /// <summary>
        /// Built from a new SqlStatement on each read, so the dependencies always match the current
        /// tokens.
        /// </summary>
        public IReadOnlyList<IPipelineReference> Dependencies => this.SqlStatement.Tokens.ToArray();


        public ITokenizedSqlStatement SqlStatement =>
            new SqlStatement(state.Statement, state.Tokens.Select(pipelineReferenceFactory.CreatePipelineReference));

        public void ApplyColumnRenames(string statementWithRenames)
        {
            state.Statement = statementWithRenames;
            state.StatementHasChanged = true;
        }

        public void SetTokenlessExpression(string statementWithoutTokens)
        {
            state.Statement = statementWithoutTokens;
            // Clearing the tokens leaves the statement with no dependencies, because Dependencies
            // is derived from the tokens.
            state.Tokens = System.Array.Empty<IPipelineReferenceState>();
            state.StatementHasChanged = true;
        }

        public bool StatementHasChanged => state.StatementHasChanged;

        public void AddSettings(SqlColumnSettings settings)
        {
            state.AddSettings(settings);
        }

        public SqlColumnSettings? GetColumnSettings(ColumnId columnId)
        {
            // Matches on OutputColumnId and takes the first match, returning null if none matches.
            return state.ColumnSettings.FirstOrDefault(s => s.OutputColumnId == columnId);
        }

        public void MarkStateAsValid()
        {
            state.ExpressionStatus = SqlExpressionStatus.Valid;
            // Valid and indeterminate states both reset the message to empty, so a previous
            // invalid message never lingers.
            state.ValidationMessage = string.Empty;
        }

        public void MarkStateAsInvalid(string message)
        {
            state.ExpressionStatus = SqlExpressionStatus.Invalid;
            state.ValidationMessage = message;
        }

        public void MarkStateAsIndeterminate()
        {
            state.ExpressionStatus = SqlExpressionStatus.Indeterminate;
            state.ValidationMessage = string.Empty;
        }
    }
}
