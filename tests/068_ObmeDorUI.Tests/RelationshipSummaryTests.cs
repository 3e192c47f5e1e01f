/*
 * Builds the pipeline summary nodes for a flexible relationship with one clause and checks the
 * operands they show. The summary builder is resolved from the plug-in container. The foreign key
 * schema passed to it decides how a column operand is labelled, so the label follows the schema
 * and not the reference.
 */
using System;
using System.Linq;
using Moq;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Filter;
using ObmeDor.Core.DomainModel.Pipelines.Results;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Filter;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Lookup;
using ObmeDor.Core.Relational;
using ObmeDor.UI.Models.Relationship;
using ObmeDor.UI.Models.Shared;
using ObmeDor.UI.Models.Step.Filter;
using ObmeDor.UI.Resources;
using Xunit;

namespace ObmeDor.UI.Tests
{
    public class RelationshipSummaryTests
    {
        // A flexible relationship's row in the pipeline summary: each clause reads foreign key operand, operator, primary
        // key operand; a column shows its current name in the foreign key schema, not the name stored on the reference.
        [Fact]
        public void A_flexible_relationships_clause_shows_the_current_column_name_against_the_literal()
        {
            // This is the column in the foreign key schema, with the same id as the reference
            // below but a different display name, Currency against Old name.
            var currency = new Column(new ColumnId("Cur"), new DisplayName("Currency"), StringDataType.Default);
            var clause = new RelationshipClauseState(Guid.NewGuid())
            {
                Operator = OperatorType.Equal,
                ForeignKeyExpression = new FlexibleRelationshipForeignKeyColumnClauseExpression(new LocalColumnReference(new ColumnId("Cur"), new DisplayName("Old name"), new DatabaseName("Cur"))),
                PrimaryKeyExpressionState = new FlexibleRelationshipPrimaryKeyLiteralClauseExpressionState("EUR")
            };
            // The mocked relationship exposes only a root group holding the single clause, joined
            // with And.
            var relationship = Mock.Of<IFlexibleRelationshipState>(r => r.RootClauseGroup == new ClauseGroupState<IRelationshipClauseState>(Guid.NewGuid(), new IClauseNodeState<IRelationshipClauseState>[] { clause }, LogicalOperator.And));

            // The second argument is null and the primary key schema is empty, because the literal
            // operand is shown as its text and needs no schema.
            var nodes = ModellerModuleContainerTests.PluginContainer().Build().Resolve<IRelationshipSummaryBuilder>()
                .Build(relationship, null, new PipelineTableSchema(new IColumn[] { currency }), new PipelineTableSchema()).ToList();

            var operands = Assert.IsType<ClauseNode>(Assert.Single(nodes)).Children.OfType<ClauseOperandNode>().ToList();
            // Operands come out in foreign key then primary key order: first the column, resolved
            // by id to Currency, then the literal EUR.
            Assert.Equal(new[] { ("Currency", ClauseExpressionType.Column), ("EUR", ClauseExpressionType.Literal) }, operands.Select(o => (o.Value, o.Type)).ToArray());
        }
    }
}
