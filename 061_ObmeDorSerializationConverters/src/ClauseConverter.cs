/*
 * Converts a filter clause between the domain Clause and the serialization SClause. Each direction
 * copies the id and the negation flag directly. The column reference, operator and value
 * expression go to three injected converters, so a clause survives a round trip as long as each of
 * those converters does. The Autofac attribute namespace is reached through the alias A.
 */
using A = Autofac.AttributeExtensions;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Filter;
using ObmeDor.SerializationModel;
using ObmeDor.Serialization.Converters.Core;

namespace ObmeDor.Serialization.Converters
{
    /// <summary>
    /// Registered as one shared instance, so the three converters held in the fields serve every
    /// caller.
    /// </summary>
    [A.SingleInstance(As = new[] { typeof(IClauseConverter) })]
    public class ClauseConverter : ReferenceTypeConverter<Clause, SClause>, IClauseConverter
    {
        public ClauseConverter(ILocalColumnReferenceConverter columnReferenceConverter,
            IFilterClauseExpressionConverter clauseExpressionConverter,
            IOperatorTypeConverter operatorTypeConverter)
        {
            _columnReferenceConverter = columnReferenceConverter;
            _clauseExpressionConverter = clauseExpressionConverter;
            _operatorTypeConverter = operatorTypeConverter;
        }

        protected override SClause ToSerializationModelWhenNotNull(Clause domainModel)
        {
            var serializationModel = new SClause
            {
                Id = domainModel.Id,
                Column = _columnReferenceConverter.ToSerializationModel(domainModel.Column),
                Negate = domainModel.Not,
                Operator = _operatorTypeConverter.ToSerializationModel(domainModel.Operator),
                Expression = _clauseExpressionConverter.ToSerializationModel(domainModel.ValueExpression)
            };
            return serializationModel;
        }

        protected override Clause ToDomainModelWhenNotNull(SClause serializationModel)
        {
            // The id is passed through the constructor, and the other members are set by the
            // initializer after construction. The domain property Not is filled from the
            // serialized Negate.
            var outDomainModel = new Clause(serializationModel.Id)
            {
                Column = _columnReferenceConverter.ToDomainModel(serializationModel.Column),
                Not = serializationModel.Negate,
                Operator = _operatorTypeConverter.ToDomainModel(serializationModel.Operator),
                ValueExpression = _clauseExpressionConverter.ToDomainModel(serializationModel.Expression)
            };
            return outDomainModel;
        }

        private ILocalColumnReferenceConverter _columnReferenceConverter;
        private IFilterClauseExpressionConverter _clauseExpressionConverter;
        private IOperatorTypeConverter _operatorTypeConverter;
    }
}
