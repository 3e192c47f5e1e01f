/*
 * Turns a filter tree into an SQL-like condition string by recursing between groups and clauses. A
 * group joins its serialized children with its logical operator, and a clause renders the column,
 * the operator and the value. Values are inserted exactly as they come, without quoting or
 * escaping.
 */
using System;
using System.Linq;
using ObmeDor.SerializationModel;
using Pelvazo.Text;


namespace ObmeDor.UI.Controllers.Copilot.Tools
{
    public class FilterSerialization
    {
        /// <summary>
        /// Dispatches on the concrete node type. Any other SFilterNode subtype throws, so a new
        /// node kind needs a case here.
        /// </summary>
        public static string SerializedFilter(SFilterNode filter) => filter switch
        {
            SClause clause => Clause(clause),
            SClauseGroup group => ClauseGroup(group),
            _ => throw new Exception("filter filter type not supported")
        };


        /// <summary>
        /// Children are joined with the group's operator, and nested groups are wrapped in parentheses,
        /// e.g. "a = 1 AND (b = 2 OR c = 3)".
        /// </summary>
        private static string ClauseGroup(SClauseGroup group) =>
            group.Children.Select(child => child is SClauseGroup ? $"({SerializedFilter(child)})" : SerializedFilter(child)).Join($" {group.LogicalOperator} ");


        private static string Clause(SClause clause)
        {
            var columnName = clause.Column.DatabaseName;
            // The right-hand side is a column's database name, a literal's value or a parameter's
            // name, depending on the expression kind. A missing expression gives an empty string,
            // which the null and blank operators below never use.
            var value = clause.Expression?.Match(column => column.Value.DatabaseName, literal => literal.Value, parameter => parameter.Name) ?? string.Empty;
            // Pattern operators use * as the wildcard, so ContainsString with the value abc gives
            // "LIKE *abc*". In wraps the value in parentheses unchanged. Any operator not listed
            // throws.
            var operation = clause.Operator switch
            {
                SOperatorType.Equals => $"= {value}",
                SOperatorType.GreaterThan => $"> {value}",
                SOperatorType.GreaterThanOrEquals => $">= {value}",
                SOperatorType.LessThan => $"< {value}",
                SOperatorType.LessThanOrEquals => $"<= {value}",
                SOperatorType.ContainsString => $"LIKE *{value}*",
                SOperatorType.StartsWith => $"LIKE {value}*",
                SOperatorType.EndsWith => $"LIKE *{value}",
                SOperatorType.IsNotNull => "IS NOT NULL",
                SOperatorType.IsNull => "IS NULL",
                SOperatorType.IsNotBlank => "IS NOT NULL",
                SOperatorType.IsBlank => "= ''",
                SOperatorType.In => $"IN ({value})",
                _ => throw new ArgumentOutOfRangeException()
            };

            return $"{columnName} {operation}";
        }
    }
}
