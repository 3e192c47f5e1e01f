/*
 * Builds SQL for a classification step: a SELECT over a source table or query that repeats each
 * input column and appends one column holding a CASE expression, with one WHEN per rule that
 * returns the rule's label. Rule conditions are trees of groups and column clauses, turned
 * recursively into constraints. Comparison values are converted from strings using the column's
 * data type. The schema is taken from ClassificationSchemaTransform, so the declared columns and
 * the SELECT list keep the same order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Pelvazo.Collections;
using ObmeDor.Core.DomainModel.Parameters;
using ObmeDor.Core.DomainModel.Pipelines.Results;
using ObmeDor.Core.DomainModel.Pipelines.Steps;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Filter;
using ObmeDor.Core.IncrementalLoad;
using ObmeDor.Core.Relational;
using ObmeDor.SqlGraph;
using ObmeDor.SqlGraph.DataTypes;
using ObmeDor.SqlGraph.Expressions;
using Pelvazo.Text;
namespace ObmeDor.Core.DomainModel.Pipelines.Transforms.Classification;

public class ClassificationTransform : ITransform, ISchemaTransform
{
    private ClassificationSettings _settings;
    private IInvariantStringToDataTypeConverter _invariantStringToDataTypeConverter;

    /// <summary>
    /// The converter goes to each LiteralClauseExpressionCreator so rule values, stored as strings,
    /// become literals for the compared column's type.
    /// </summary>
    public ClassificationTransform(ClassificationSettings settings, IInvariantStringToDataTypeConverter invariantStringConverter)
    {
        _settings = settings;
        _invariantStringToDataTypeConverter = invariantStringConverter;
    }

    public IPipelineTableSchema GetSchema(IPipelineTableSchema inputSchema)
    {
        return new ClassificationSchemaTransform(_settings).GetSchema(inputSchema);
    }

    /// <inheritdoc />
    public IQuerySql GenerateQuery(ITableId sourceTable, IPipeline? pipeline, IPipelineParametersProvider? pipelineParametersProvider, IPipelineTableSchema inputSchema, ActualLoadType actualLoadType, ITableIdGenerator pipelineTableIdGenerator, INamedTableIdResolver namedTableIdResolver)
    {
        // Pipeline, parameters, load type and id generators are ignored; the query depends only on
        // the source and the input schema.
        return GenerateQuery(sourceTable, inputSchema);
    }

    /// <inheritdoc />
    public IQuerySql GenerateIncrementalQuery(ISelectSource sourceQuery, IPipeline? pipeline, IStep step, IPipelineParametersProvider? pipelineParametersProvider, IPipelineTableSchema inputSchema, ActualLoadType actualLoadType, ITableIdGenerator pipelineTableIdGenerator, INamedTableIdResolver namedTableIdResolver)
    {
        // Here the source is an upstream query, and the flag turns on the lookup-timestamp
        // pass-through below.
        return GenerateQuery(sourceQuery, inputSchema, true);
    }

    /// <inheritdoc />
    public bool SupportsIncrementalQuery => true;

    public IQuerySql GenerateQuery(ITableId sourceTable, IPipelineTableSchema inputSchema)
    {
        return GenerateQuery(new QTable(sourceTable), inputSchema);
    }

    private IQuerySql GenerateQuery(ISelectSource selectSource, IPipelineTableSchema inputSchema, bool incrementalQuery = false)
    {
        QSelect query = new QSelect(selectSource);
        // Each input column is re-selected, qualified by the source, ahead of the classification
        // column.
        query.AddColumns(inputSchema.Columns.Select(c => new QColumn((string)c.Name.Database) { Table = selectSource }));
        List<QCaseWhenThenStatement> caseClauses = GenerateCaseClauses(inputSchema, selectSource).ToList();
        // With no usable rules the column is a typed NULL string instead of an empty CASE.
        // Otherwise the first true WHEN, in rule order, supplies the label, and rows that match
        // none get NULL because no ELSE is added.
        IExpression caseClause = !caseClauses.Any() ? new QLiteral(SqlStringDataType.Default, null) : new QCase(caseClauses);
        QExpressionColumn classificationColumn = ClassificationColumn(caseClause);
        query.AddColumn(classificationColumn);
        // If the source query exposes Pelvazo_LookupTimestamp but the input schema lacks it, that
        // column is carried through. When the schema already has it, the select above includes it,
        // and adding it here would duplicate it.
        if (incrementalQuery && selectSource is IQuerySql querySql && inputSchema.GetColumnByName(new DatabaseName("Pelvazo_LookupTimestamp")) == null)
        {
            querySql.Columns.FirstOrNone(c => c.ColumnName == "Pelvazo_LookupTimestamp")
                    .Do(c => { query.AddColumn(new QColumn(c.ColumnName) { Table = selectSource }); });
        }

        return query;
    }

    /// <summary>
    /// Name and SQL type come from the same settings column that the schema transform uses, so this
    /// column lines up with the declared one.
    /// </summary>
    private QExpressionColumn ClassificationColumn(IExpression classificationExpression)
    {
        return new QExpressionColumn(classificationExpression, (string)_settings.ClassificationColumn.Name.Database) { DataType = _settings.ClassificationColumn.DataType.ToSqlDataType() };
    }

    /// <summary>
    /// Rules whose top-level condition has no children produce no WHEN and never label a row.
    /// </summary>
    private IEnumerable<QCaseWhenThenStatement> GenerateCaseClauses(IPipelineTableSchema inputSchema, ISelectSource selectSource)
    {
        return _settings.Rules.Where(r => r.Condition.Children.Any()).Select(r => new QCaseWhenThenStatement(ConditionConstraint(r.Condition, inputSchema, selectSource), new QLiteral(SqlStringDataType.Max, r.Label)));
    }

    /// <summary>
    /// A group becomes a composite of its converted children, with its logical operator mapped to
    /// CompositeConstraintOperator by name. A leaf becomes one column constraint.
    /// </summary>
    private IConstraint ConditionConstraint(ClassificationClause clause, IPipelineTableSchema inputSchema, ISelectSource selectSource)
    {
        return clause.Match(group => new QCompositeConstraint(group.Children.Select(c => ConditionConstraint(c, inputSchema, selectSource)).ToArray(), group.LogicalOperator.ConvertByName<CompositeConstraintOperator>()),
            condition =>
            {
                QColumn column = new ColumnReferenceQColumnCreator(selectSource, inputSchema).CreateQColumn(condition.Column);
                // The type comes from the input schema. A reference that can't be resolved throws
                // ColumnNotFoundException carrying the column id.
                ObmeDor.Core.Relational.DataType dataType = condition.Column.Resolve(inputSchema)?.DataType ?? throw new PipelineTableSchema.ColumnNotFoundException((string)condition.Column.ColumnId);
                LiteralClauseExpressionCreator literalConverter = new LiteralClauseExpressionCreator(_invariantStringToDataTypeConverter);
                // The five comparisons each convert one string Value. Matches hands its
                // MatchCondition values to QMatchConstraint unconverted.
                IConstraint expression = condition.Match<IConstraint>(equals => new QTwoExpressionConstraint(column, ConstraintOperator.Equals, literalConverter.CreateQLiteral(equals.Value, dataType!)),
                    greaterThan => new QTwoExpressionConstraint(column, ConstraintOperator.GreaterThan, literalConverter.CreateQLiteral(greaterThan.Value, dataType!)),
                    greaterThanOrEqual => new QTwoExpressionConstraint(column, ConstraintOperator.GreaterThanOrEquals, literalConverter.CreateQLiteral(greaterThanOrEqual.Value, dataType!)),
                    lessThan => new QTwoExpressionConstraint(column, ConstraintOperator.LessThan, literalConverter.CreateQLiteral(lessThan.Value, dataType!)),
                    lessThanOrEqual => new QTwoExpressionConstraint(column, ConstraintOperator.LessThanOrEquals, literalConverter.CreateQLiteral(lessThanOrEqual.Value, dataType!)),
                    matches => new QMatchConstraint(column, matches.Values));
                // Not wraps whichever constraint was built, so a negated Matches negates the whole
                // match.
                if (condition.Not)
                {
                    IConstraint notExpression = new QNotConstraint(expression);
                    return notExpression;
                }

                return expression;
            });
    }

    public IEnumerable<IPipelineReference> PipelineReferences => Array.Empty<IPipelineReference>();
    public string ViewNameSuffix => "Classification";
}
