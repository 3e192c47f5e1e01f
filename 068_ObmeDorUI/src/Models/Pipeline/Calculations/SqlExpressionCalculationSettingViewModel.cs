/*
 * Read-only view model of a calculation defined by a SQL expression. It holds the output column
 * and step it belongs to, the expression, an incremental override condition, the pipeline
 * references it depends on, and a prompt.
 */
using System;
using System.Collections.Generic;
using Pelvazo.Attributes;
using Pelvazo.Collections;
using ObmeDor.Core.Relational;

namespace ObmeDor.UI.Models.Pipeline.Calculations
{
    [UsedInTypeScript]
    public class SqlExpressionCalculationSettingViewModel : ICalculationSettingViewModel
    {
        public SqlExpressionCalculationSettingViewModel(Guid stepId, ColumnId id, string expression, string incrementalOverrideCondition, IEnumerable<PipelineReferenceViewModel> pipelineTokens, string prompt)
        {
            // Only the column id's string Value is kept, not the ColumnId wrapper.
            ColumnId = id.Value;
            StepId = stepId;
            Expression = expression;
            IncrementalOverrideCondition = incrementalOverrideCondition;
            PipelineTokens = pipelineTokens;
            Prompt = prompt;
        }

        /// <summary>
        /// Type is computed, always SqlExpression, with no backing state.
        /// </summary>
        public CalculationType Type => CalculationType.SqlExpression;
        public string ColumnId { get; }
        public Guid StepId { get; }
        public string Expression { get; }
        public string IncrementalOverrideCondition { get; }
        public IEnumerable<PipelineReferenceViewModel> PipelineTokens { get; }
        public string Prompt { get; }
    }
}
