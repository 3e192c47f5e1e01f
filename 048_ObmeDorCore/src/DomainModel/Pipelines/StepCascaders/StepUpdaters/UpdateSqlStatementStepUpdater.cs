/*
 * Rewrites column references in a step after the database names of some columns have changed. For
 * each listed column id, it compares a pre-change StepSnapshot with the step's current schemas.
 * Only ids whose database name differs trigger a rename. SQL steps have their SQL statement
 * rewritten first, then their calculations. Every other step kind gets calculation renaming only.
 * The column references are resolved against the snapshot's old schema and parsed statement, so
 * the names being replaced are the ones the settings used before the change.
 */
using System.Collections.Generic;
using ObmeDor.Core.DomainModel.Pipelines.Results;
using ObmeDor.Core.DomainModel.Pipelines.Steps;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Calculation;
using ObmeDor.Core.Relational;
using Pelvazo.Primitives;

namespace ObmeDor.Core.DomainModel.Pipelines.StepCascaders.StepUpdaters
{
    public class UpdateSqlStatementStepUpdater
    {
        private readonly ISqlStatementColumnRenamer _sqlStatementColumnRenamer;
        private readonly ICalculationColumnRenamer _calculationColumnRenamer;
        private readonly CalculationExplicitlyUsedColumnProvider _calculationExplicitlyUsedColumnProvider;
        private readonly SqlStatementExplicitlyUsedSourceColumnsProviderFactory _statementExplicitlyUsedSourceColumnsProviderFactory;
        private readonly SqlStepExplicitlyUsedColumnProvider _stepExplicitlyUsedColumnProvider;
        private readonly CalculationExplicitlyUsedIExpressionColumnsProviderFactory _calculationExplicitlyUsedColumnsProviderFactory;

        /// <summary>
        /// The parser is not kept; it is only used to build the two explicitly-used-column
        /// providers, and the calculation provider factory is created here rather than injected.
        /// </summary>
        public UpdateSqlStatementStepUpdater(ISqlStatementColumnRenamer sqlStatementColumnRenamer,
            ICalculationColumnRenamer calculationColumnRenamer,
            SqlParser.NoUnparsedPipelinesSqlStatementsParser noUnparsedPipelinesSqlStatementsParser,
            SqlStatementExplicitlyUsedSourceColumnsProviderFactory statementExplicitlyUsedSourceColumnsProviderFactory)
        {
            _sqlStatementColumnRenamer = sqlStatementColumnRenamer;
            _calculationColumnRenamer = calculationColumnRenamer;
            _statementExplicitlyUsedSourceColumnsProviderFactory = statementExplicitlyUsedSourceColumnsProviderFactory;
            _calculationExplicitlyUsedColumnProvider = new CalculationExplicitlyUsedColumnProvider(noUnparsedPipelinesSqlStatementsParser);
            _stepExplicitlyUsedColumnProvider = new SqlStepExplicitlyUsedColumnProvider(noUnparsedPipelinesSqlStatementsParser);
            _calculationExplicitlyUsedColumnsProviderFactory = new CalculationExplicitlyUsedIExpressionColumnsProviderFactory();
        }

        /// <summary>
        /// stepSnapshot must hold the step's state from before the rename, while step must already
        /// carry the new schemas. Swapping them would make every comparison see no change or rename
        /// in the wrong direction.
        /// </summary>
        public void Update(IStep step,
            IReadOnlyList<ColumnId> columnIds,
            StepSnapshot stepSnapshot)
        {
            step.Switch(
                initialMapping => { RenameColumnsInCalculations(initialMapping, columnIds, stepSnapshot); },
                initialPassThrough => { RenameColumnsInCalculations(initialPassThrough, columnIds, stepSnapshot); },
                mapping => { RenameColumnsInCalculations(mapping, columnIds, stepSnapshot); },
                sql =>
                {
                    // The SQL statement is renamed before the calculations, using the snapshot's
                    // input schema and statement tokens.
                    RenameColumnsInSql(sql, columnIds, stepSnapshot);
                    RenameColumnsInCalculations(sql, columnIds, stepSnapshot);
                },
                union => { RenameColumnsInCalculations(union, columnIds, stepSnapshot); },
                aggregate => { RenameColumnsInCalculations(aggregate, columnIds, stepSnapshot); },
                unpivot => { RenameColumnsInCalculations(unpivot, columnIds, stepSnapshot); },
                history => { RenameColumnsInCalculations(history, columnIds, stepSnapshot); },
                commonOutputStep => { RenameColumnsInCalculations(commonOutputStep, columnIds, stepSnapshot); },
                classification => { RenameColumnsInCalculations(classification, columnIds, stepSnapshot); },
                rest => { RenameColumnsInCalculations(rest, columnIds, stepSnapshot); },
                forecasting => { RenameColumnsInCalculations(forecasting, columnIds, stepSnapshot); }
            );
        }

        /// <summary>
        /// Compares the snapshot's pre-calculation schema with the step's current one. For example,
        /// an id named "Amt" before and "Amount" now triggers a rename of "Amt" to "Amount" in
        /// every calculation setting of the step. Each changed id walks all calculation settings
        /// again.
        /// </summary>
        private void RenameColumnsInCalculations(IStep step, IReadOnlyList<ColumnId> columnIds, StepSnapshot stepSnapshot)
        {
            IPipelineTableSchema oldSchema = stepSnapshot.PreCalculationSchema;
            IPipelineTableSchema newSchema = step.GetPreCalculationSchema();

            foreach (ColumnId columnId in columnIds)
            {
                // An id missing from either schema is skipped, and so is an id whose database name
                // is unchanged.
                IColumn oldColumn = oldSchema[columnId];
                IColumn newColumn = newSchema[columnId];
                if (oldColumn != null && newColumn != null &&
                    !((TypedString)newColumn.Name.Database == (TypedString)oldColumn.Name.Database))
                {
                    foreach (IHydratedCalculationSettings columnSetting in step.CalculationTransformSettings.ColumnSettings)
                    {
                        // Only SQL-expression and calculation-template settings are renamed, and
                        // the middle setting kind is left unchanged.
                        columnSetting.Switch(
                            sqlExpression => { RenameInSqlExpression(sqlExpression, step, oldSchema, oldColumn, newColumn); },
                            _ => { },
                            calcTemplate => { RenameInCalculationTemplate(calcTemplate, step, oldSchema, oldColumn, newColumn); }
                        );
                    }
                }
            }
        }

        /// <summary>
        /// Referenced columns are resolved against the old schema and the setting's dependencies.
        /// The incremental override condition columns are collected too and handed to the renamer
        /// with the referenced columns.
        /// </summary>
        private void RenameInSqlExpression(IHydratedSqlExpressionCalculationSettings settings,
            IStep step,
            IPipelineTableSchema oldSchema,
            IColumn oldColumn,
            IColumn newColumn)
        {
            SqlParser.Visitors.ExplicitlyUsedIExpressionColumnsProvider explicitlyUsedIExpressionColumnsProvider =
                _calculationExplicitlyUsedColumnsProviderFactory.Create(oldSchema, settings.Dependencies);

            var explicitlyUsedColumns = _calculationExplicitlyUsedColumnProvider
                .GetReferencedColumns(settings, explicitlyUsedIExpressionColumnsProvider);
            var overrideConditionColumns = _calculationExplicitlyUsedColumnProvider
                .GetIncrementalOverrideConditionColumns(settings, explicitlyUsedIExpressionColumnsProvider);

            _calculationColumnRenamer.Rename(step,
                settings,
                explicitlyUsedColumns,
                oldColumn.Name.Database,
                newColumn.Name.Database,
                overrideConditionColumns);
        }

        /// <summary>
        /// Same as RenameInSqlExpression, except that calculation templates have no override
        /// condition columns to pass on.
        /// </summary>
        private void RenameInCalculationTemplate(IHydratedCalculationTemplateSettings settings,
            IStep step,
            IPipelineTableSchema oldSchema,
            IColumn oldColumn,
            IColumn newColumn)
        {
            SqlParser.Visitors.ExplicitlyUsedIExpressionColumnsProvider explicitlyUsedIExpressionColumnsProvider =
                _calculationExplicitlyUsedColumnsProviderFactory.Create(oldSchema, settings.Dependencies);

            var explicitlyUsedColumns = _calculationExplicitlyUsedColumnProvider
                .GetReferencedColumns(settings, explicitlyUsedIExpressionColumnsProvider);

            _calculationColumnRenamer.Rename(step,
                settings,
                explicitlyUsedColumns,
                oldColumn.Name.Database,
                newColumn.Name.Database);
        }

        /// <summary>
        /// Works on the input schema rather than the pre-calculation schema, because the SQL
        /// statement reads the step's input columns.
        /// </summary>
        private void RenameColumnsInSql(ISqlStep step, IReadOnlyList<ColumnId> columnIds, StepSnapshot stepSnapshot)
        {
            foreach (ColumnId columnId in columnIds)
            {
                IColumn oldColumn = stepSnapshot.InputSchema[columnId];
                IColumn newColumn = step.InputSchema[columnId];

                if (oldColumn != null && newColumn != null &&
                    !((TypedString)newColumn.Name.Database == (TypedString)oldColumn.Name.Database))
                {
                    // A fresh provider is built for each changed column from the snapshot's
                    // statement tokens and input schema. This way references are resolved as the
                    // statement stood before the rename.
                    SqlParser.Visitors.StatementExplicitlyUsedSourceColumnsProvider
                        statementExplicitlyUsedSourceColumnsProvider =
                        _statementExplicitlyUsedSourceColumnsProviderFactory.Create(
                            stepSnapshot.SqlStatement.Tokens,
                            stepSnapshot.InputSchema);

                    var explicitlyUsedColumns = _stepExplicitlyUsedColumnProvider
                        .GetReferencedColumns(stepSnapshot.SqlStatement.Statement,
                            statementExplicitlyUsedSourceColumnsProvider);

                    // The renamer gets the referenced columns together with the old and new
                    // database names, and it applies the change to the live step.
                    _sqlStatementColumnRenamer.Rename(step,
                        explicitlyUsedColumns,
                        oldColumn.Name.Database,
                        newColumn.Name.Database);
                }
            }
        }
    }
}
