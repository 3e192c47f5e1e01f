/*
 * Builds a model column from a SQL step's result column. The id joins the step id and the column
 * name with a hyphen, so step s1 and column Amount give s1-Amount.
 */
using Autofac.AttributeExtensions;
using ObmeDor.Core.DomainModel.Pipelines.Steps;
using ObmeDor.Core.Relational;

namespace ObmeDor.Core.DomainModel.Pipelines.Updaters;

[SingleInstance(As = new[] { typeof(ISqlStepColumnFactory) })]
public class SqlStepColumnFactory : ISqlStepColumnFactory
{
    public IColumn Create(IStep step, DataRowColumn dataRowColumn)
    {
        return new Column(new ColumnId($"{step.Id}-{dataRowColumn.ColumnName}"), new DisplayName(dataRowColumn.ColumnName), dataRowColumn.DataType.ToModellerType());
    }
}
