/*
 * Builds one fixed filter tree, And(A, Or(B, C), D), and checks how it is walked and dispatched.
 * The clause walk yields the leaves left to right. The group walk and the post-order walk list
 * children before their parent. Match calls exactly one handler, chosen by the node's kind, and
 * rejects null.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ObmeDor.DataSource.DataTypes;
using ObmeDor.DataSource.Filter;
using Xunit;

namespace ObmeDor.DataSource.Tests
{
    public class FilterTreeTests
    {
        // And(A = 7, Or(B in ('x','y'), C is null), D contains 'z')
        private static readonly ComparisonClause A = new("A", new IntegerSourceDataType(), false, ComparisonOperator.Equal, new LiteralOperand(new IntegerSourceValue(7)));
        private static readonly InClause B = new("B", StringSourceDataType.Default, false, new ISourceValue[] { new StringSourceValue("x"), new StringSourceValue("y") });
        private static readonly IsNullClause C = new("C", new IntegerSourceDataType(), false);
        private static readonly SubstringClause D = new("D", false, SubstringOperator.Contains, new LiteralSubstring("z"));
        private static readonly ClauseGroup<IClause> Inner = new(LogicalOperator.Or, new IFilterNode<IClause>[] { B, C });
        private static readonly ClauseGroup<IClause> Root = new(LogicalOperator.And, new IFilterNode<IClause>[] { A, Inner, D });

        [Fact]
        public void A_clause_tree_yields_its_clauses_in_order_and_each_clause_reaches_its_own_handler()
        {
            // Match takes one handler per clause kind in order: comparison, in, is-null,
            // substring, unary. The literal's value Match has one handler per value kind, and only
            // the last (integer) one can be reached for A's value 7.
            var described = Root.Clauses().Select(clause => clause.Match(
                comparison => $"{comparison.ColumnName} {comparison.Operator} {comparison.Operand.Match(column => column.ColumnName, literal => literal.Value.Match(_ => "s", _ => "dt", _ => "b", _ => "d", _ => "db", _ => "f", _ => "g", _ => "by", _ => "dc", _ => "l", i => i.Value.ToString()))}",
                @in => $"{@in.ColumnName} in {@in.Values.Count()}",
                isNull => $"{isNull.ColumnName} is null",
                substring => $"{substring.ColumnName} {substring.Operator} {substring.Substring.Match(_ => "column", literal => literal.Value)}",
                unary => "unary")).ToList();

            Assert.Equal(new[] { "A Equal 7", "B in 2", "C is null", "D Contains z" }, described);
        }

        [Fact]
        public void Groups_come_innermost_first_and_a_lone_clause_has_none()
        {
            // ClauseGroups is post-order, so the inner Or group comes before the root.
            Assert.Equal(new[] { Inner, Root }, Root.ClauseGroups().ToArray());
            // Every node follows its children, and siblings stay left to right.
            Assert.Equal(new IFilterNode<IClause>[] { A, B, C, Inner, D, Root }, Root.PostOrder().ToArray());
            // A lone clause is a leaf: it has no groups, but it yields itself as its only clause.
            Assert.Empty(((IFilterNode<IClause>)A).ClauseGroups());
            Assert.Equal(new IClause[] { A }, ((IFilterNode<IClause>)A).Clauses().ToArray());
        }

        [Fact]
        public void A_missing_node_is_rejected_rather_than_matched()
        {
            IFilterNode<IClause> missing = null;
            IClause missingClause = null;

            // A null node throws ArgumentOutOfRangeException instead of calling any handler.
            Assert.Throws<ArgumentOutOfRangeException>(() => missing.Match(_ => 1, _ => 2));
            Assert.Throws<ArgumentOutOfRangeException>(() => missingClause.Match(_ => 1, _ => 2, _ => 3, _ => 4, _ => 5));
        }
    }
}
