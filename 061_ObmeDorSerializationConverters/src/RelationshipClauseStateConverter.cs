/*
 * Converts a single relationship clause between its domain state and the serialization
 * SRelationshipClause, member by member in both directions. Each compound part has its own
 * injected converter: the operator, the two key expressions and the original source column
 * mapping. Only Id and the negation flag are copied directly. The two methods mirror each other,
 * so a member added or renamed on one side needs matching changes in both.
 */
using Autofac;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Lookup;
using ObmeDor.SerializationModel;
using ObmeDor.Serialization.Converters;
using Autofac.AttributeExtensions;

namespace ObmeDor.Serialization.Converters
{
    [SingleInstance(As = new[] { typeof(IRelationshipClauseStateConverter) })]
    public class RelationshipClauseStateConverter : ReferenceTypeConverter<IRelationshipClauseState, SRelationshipClause>, IRelationshipClauseStateConverter
    {
        // Used for the foreign-key side, which the serialization model stores as LocalExpression.
        private readonly Core.IFlexibleRelationshipForeignKeyClauseExpressionConverter foreignKeyClauseExpressionConverter;
        // Used for the primary-key side, which the serialization model stores as RemoteExpression.
        private readonly Core.IFlexibleRelationshipPrimaryKeyClauseExpressionConverter primaryKeyClauseExpressionConverter;
        private readonly IOperatorTypeConverter operatorTypeConverter;
        private readonly Core.ISourceColumnMappingConverter sourceColumnMappingConverter;

        public RelationshipClauseStateConverter
        (
            Core.IFlexibleRelationshipForeignKeyClauseExpressionConverter foreignKeyClauseExpressionConverter,
            Core.IFlexibleRelationshipPrimaryKeyClauseExpressionConverter primaryKeyClauseExpressionConverter,
            IOperatorTypeConverter operatorTypeConverter,
            Core.ISourceColumnMappingConverter sourceColumnMappingConverter
        )
        {
            this.foreignKeyClauseExpressionConverter = foreignKeyClauseExpressionConverter;
            this.primaryKeyClauseExpressionConverter = primaryKeyClauseExpressionConverter;
            this.operatorTypeConverter = operatorTypeConverter;
            this.sourceColumnMappingConverter = sourceColumnMappingConverter;
        }

        protected override SRelationshipClause ToSerializationModelWhenNotNull(IRelationshipClauseState domainModel)
            => new SRelationshipClause
            {
                Id = domainModel.Id,
                Negate = domainModel.Not,
                Operator = operatorTypeConverter.ToSerializationModel(domainModel.Operator),
                LocalExpression = foreignKeyClauseExpressionConverter.ToSerializationModel(domainModel.ForeignKeyExpression),
                RemoteExpression = primaryKeyClauseExpressionConverter.ToSerializationModel(domainModel.PrimaryKeyExpressionState),
                OriginalSourceColumnMapping = sourceColumnMappingConverter.ToSerializationModel(domainModel.OriginalSourceColumnMapping),
            };

        // Id goes through the RelationshipClauseState constructor, while every other member is set
        // by the object initializer after construction.
        protected override IRelationshipClauseState ToDomainModelWhenNotNull(SRelationshipClause serializationModel)
            => new RelationshipClauseState(serializationModel.Id)
            {
                Not = serializationModel.Negate,
                Operator = operatorTypeConverter.ToDomainModel(serializationModel.Operator),
                ForeignKeyExpression = foreignKeyClauseExpressionConverter.ToDomainModel(serializationModel.LocalExpression),
                PrimaryKeyExpressionState = primaryKeyClauseExpressionConverter.ToDomainModel(serializationModel.RemoteExpression),
                OriginalSourceColumnMapping = sourceColumnMappingConverter.ToDomainModel(serializationModel.OriginalSourceColumnMapping),
            };
    }
}
