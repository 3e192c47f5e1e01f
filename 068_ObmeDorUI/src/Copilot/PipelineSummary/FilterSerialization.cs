/*
 * Renders a filter tree as one SQL-like line of text. A clause becomes its column name, operator
 * and value. A group renders its children recursively and joins them with its logical operator.
 * Any other node type throws.
 */
using System;
using System.Linq;
using ObmeDor.SerializationModel;
using Pelvazo.Text;

namespace ObmeDor.UI.Copilot.PipelineSummary
{
    public class FilterSerialization
    {
        public static string SerializedFilter(SFilterNode filter)
        {
            return filter switch
            {
                SClause clause => Clause(clause),
                SClauseGroup group => ClauseGroup(group),
                _ => throw new Exception("filter filter type not supported")
            };
        }

        private static string ClauseGroup(SClauseGroup group)
        {
            // Each child goes back through SerializedFilter, and the results are joined with the
            // group's operator, with a space on each side.
            var childQueries = group.Children.Select(SerializedFilter);
            var groupQuery = childQueries.Join(string.Format(" {0} ", group.LogicalOperator));

            return groupQuery;
        }

        private static string Clause(SClause clause)
        {
            var name = clause.Column.DatabaseName;
            // The right-hand side is a column's database name, a literal's value or a parameter's
            // name. A missing expression gives an empty string.
            var value = clause.Expression?.Match(column => column.Value.DatabaseName,
                literal => literal.Value,
                parameter => parameter.Name) ?? string.Empty;
            // Values are inserted unquoted, and LIKE uses * as its wildcard, so Contains with abc
            // gives LIKE *abc*. The null, has-value and empty checks ignore the value.
            var op = clause.Operator switch
            {
                SOperatorType.Equal => "= " + value,
                SOperatorType.GreaterThan => "> " + value,
                SOperatorType.GreaterThanOrEqual => ">= " + value,
                SOperatorType.LessThan => "< " + value,
                SOperatorType.LessThanOrEqual => "<= " + value,
                SOperatorType.Contains => $"LIKE *{value}*",
                SOperatorType.StartsWith => $"LIKE {value}*",
                SOperatorType.EndsWith => $"LIKE *{value}",
                SOperatorType.IsNotNull => "IS NOT NULL",
                SOperatorType.IsNull => "IS NULL",
                SOperatorType.HasValue => "IS NOT NULL",
                SOperatorType.IsEmpty => "= ''",
                SOperatorType.In => $"IN ({value})",
                _ => throw new ArgumentOutOfRangeException()
            };

            return $"{name} {op}";
        }
    }
}
