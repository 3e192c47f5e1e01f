/*
 * Holds the state of a SQL statement transform: the statement text, its reference tokens, the
 * schema detected for it, validation status and message, a changed flag, and per-column settings.
 * The parameterless constructor produces a default template. The full constructor restores every
 * value as given. Column settings are kept in a keyed collection looked up by column id.
 */
using System;
using System.Collections.Generic;

using Pelvazo.Attributes;
using Pelvazo.Collections;
using ObmeDor.Core.Relational;

using ObmeDor.Core.DomainModel.Pipelines.Results;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Helpers;

namespace ObmeDor.Core.DomainModel.Pipelines.Transforms.Settings
{
    public class SqlStatementSettings : IMappingTransformSettings, IWarehouseTransformSettings
    {
        private readonly ColumnSettingsCollection<SqlColumnSettings> _settings;

        public SqlStatementSettings()
        {
            _settings = new ColumnSettingsCollection<SqlColumnSettings>();
            Statement = "SELECT * FROM @IN";
            Tokens = Array.Empty<IPipelineReferenceState>();
            StatementHasChanged = false;
            ExpressionStatus = SqlExpressionStatus.Valid; //default to valid in case of default template
            ValidationMessage = string.Empty; //default to empty in case of default template
        }

        /// <summary>
        /// InstantHandle marks settings as consumed during this call. The collection reads it now,
        /// so later changes to the source sequence are not picked up.
        /// </summary>
        public SqlStatementSettings(string statement, IReadOnlyList<IPipelineReferenceState> tokens,
            IPipelineTableSchema detectedSchema, SqlExpressionStatus expressionStatus, string validationMessage, [InstantHandle]
            IEnumerable<SqlColumnSettings> settings, bool statementHasChanged)
        {
            _settings = new ColumnSettingsCollection<SqlColumnSettings>(settings);
            Statement = statement;
            Tokens = tokens;
            DetectedSchema = detectedSchema;
            ExpressionStatus = expressionStatus;
            ValidationMessage = validationMessage;
            StatementHasChanged = statementHasChanged;
        }

        public IPipelineTableSchema DetectedSchema { get; set; }
        public SqlExpressionStatus ExpressionStatus { get; set; }
        public string ValidationMessage { get; set; }

        public bool StatementHasChanged { get; set; }

        public string Statement { get; set; }

        public IReadOnlyList<IPipelineReferenceState> Tokens { get; set; }

        /// <summary>
        /// Returns the collection object itself, so it reflects later AddSettings calls.
        /// </summary>
        public IReadOnlyList<SqlColumnSettings> ColumnSettings => _settings;

        public void AddSettings(SqlColumnSettings settings)
        {
            _settings.Add(settings);
        }

        /// <summary>
        /// The null-conditional operator turns a null result from GetColumnSettings into a null
        /// return instead of a NullReferenceException.
        /// </summary>
        public ColumnUpdateOptions GetColumnUpdateOptions(ColumnId columnId)
        {
            return GetColumnSettings(columnId)?.ColumnUpdateOptions;
        }

        public SqlColumnSettings GetColumnSettings(ColumnId columnId)
        {
            return _settings.Get(columnId);
        }
    }
}
