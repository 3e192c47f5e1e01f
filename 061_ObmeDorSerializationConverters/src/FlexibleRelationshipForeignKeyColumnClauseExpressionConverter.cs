/*
 * Converts the foreign-key column expression of a flexible relationship filter to and from
 * SColumnClauseExpression. The expression only wraps one column reference, which is stored in the
 * serialized Value field. All real work is delegated to the injected local column reference
 * converter, so any handling of missing column ids comes from that converter.
 */
namespace ObmeDor.Serialization.Converters
{
    using Autofac.AttributeExtensions;
    using ObmeDor.Core.DomainModel.Pipelines.Transforms.Filter;
    using ObmeDor.SerializationModel;

    [SingleInstanceAttribute(As = new[] { typeof(IFlexibleRelationshipForeignKeyColumnClauseExpressionConverter) })]
    public class FlexibleRelationshipForeignKeyColumnClauseExpressionConverter : ReferenceTypeConverter<FlexibleRelationshipForeignKeyColumnClauseExpression, SColumnClauseExpression>, IFlexibleRelationshipForeignKeyColumnClauseExpressionConverter
    {
        // This is the only dependency, and it does both directions of the conversion of the
        // wrapped column.
        private ILocalColumnReferenceConverter localColumnReferenceConverter;

        public FlexibleRelationshipForeignKeyColumnClauseExpressionConverter(ILocalColumnReferenceConverter localColumnReferenceConverter)
        {
            this.localColumnReferenceConverter = localColumnReferenceConverter;
        }
        #region IReferenceTypeConverter

        protected override SColumnClauseExpression ToSerializationModelWhenNotNull(FlexibleRelationshipForeignKeyColumnClauseExpression domainModel)
        {
            return new SColumnClauseExpression()
            {
                Value = this.localColumnReferenceConverter.ToSerializationModel(domainModel.Column),
            };
        }

        protected override FlexibleRelationshipForeignKeyColumnClauseExpression ToDomainModelWhenNotNull(SColumnClauseExpression serializationModel)
        {
            // With LocalColumnReferenceConverter registered as the implementation, a serialized
            // reference with no column id comes back as a NullLocalColumnReference. The expression
            // is still built in that case and does not fail.
            return new FlexibleRelationshipForeignKeyColumnClauseExpression(this.localColumnReferenceConverter.ToDomainModel(serializationModel.Value));
        }

        #endregion
    }
}
