/*
 * Converts the clause expressions of a flexible relationship's foreign key between the domain and
 * serialization models, using the same SClauseExpression shape as filter clauses. Both directions
 * dispatch through Match to one of three injected case converters, for column, literal and
 * parameter, and do no mapping of their own. The converters sit in readonly fields set once in the
 * constructor, which suits the single shared instance Autofac registers.
 */
using Autofac.AttributeExtensions;

using ObmeDor.Core.DomainModel.Pipelines.Transforms.Filter;
using ObmeDor.SerializationModel;

namespace ObmeDor.Serialization.Converters.Core
{
    [SingleInstance(As = new[] { typeof(IFlexibleRelationshipForeignKeyClauseExpressionConverter) })]
    public class FlexibleRelationshipForeignKeyClauseExpressionConverter : ReferenceTypeConverter<IFlexibleRelationshipForeignKeyClauseExpression, SClauseExpression>, IFlexibleRelationshipForeignKeyClauseExpressionConverter
    {
        // The fields and constructor parameters list the literal converter first, but Match takes
        // the column case first. The two orders are independent of each other.
        private readonly IFlexibleRelationshipForeignKeyLiteralClauseExpressionConverter _literalClauseExpressionConverter;
        private readonly IFlexibleRelationshipForeignKeyColumnClauseExpressionConverter _foreignKeyColumnClauseExpressionConverter;
        private readonly IFlexibleRelationshipForeignKeyParameterClauseExpressionConverter _parameterClauseExpressionConverter;

        public FlexibleRelationshipForeignKeyClauseExpressionConverter(IFlexibleRelationshipForeignKeyLiteralClauseExpressionConverter literalClauseExpressionConverter,
                                                                       IFlexibleRelationshipForeignKeyColumnClauseExpressionConverter foreignKeyColumnClauseExpressionConverter,
                                                                       IFlexibleRelationshipForeignKeyParameterClauseExpressionConverter parameterClauseExpressionConverter)
        {
            _literalClauseExpressionConverter = literalClauseExpressionConverter;
            _foreignKeyColumnClauseExpressionConverter = foreignKeyColumnClauseExpressionConverter;
            _parameterClauseExpressionConverter = parameterClauseExpressionConverter;
        }

        protected override SClauseExpression ToSerializationModelWhenNotNull(IFlexibleRelationshipForeignKeyClauseExpression domainModel)
        {
            // The lambdas are passed by position, so they must follow the case order Match
            // declares: column, then literal, then parameter. The order of the fields does not
            // matter here.
            return domainModel.Match<SClauseExpression>
            (
                column => _foreignKeyColumnClauseExpressionConverter.ToSerializationModel(column),
                literal => _literalClauseExpressionConverter.ToSerializationModel(literal),
                parameter => _parameterClauseExpressionConverter.ToSerializationModel(parameter)
            );
        }

        protected override IFlexibleRelationshipForeignKeyClauseExpression ToDomainModelWhenNotNull(SClauseExpression serializationModel)
        {
            // The same positional order applies when reading back, so each serialized case reaches
            // the converter that wrote it.
            return serializationModel.Match<IFlexibleRelationshipForeignKeyClauseExpression>
            (
                column => _foreignKeyColumnClauseExpressionConverter.ToDomainModel(column),
                literal => _literalClauseExpressionConverter.ToDomainModel(literal),
                parameter => _parameterClauseExpressionConverter.ToDomainModel(parameter)
            );
        }
    }
}
