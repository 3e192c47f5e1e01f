/*
 * Converts a filter clause that refers to a column between its domain form and the serialized
 * SColumnClauseExpression. The column reference is handed to the injected
 * ILocalColumnReferenceConverter in both directions, so this class only wraps and unwraps the
 * result.
 */
using Autofac.AttributeExtensions;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Filter;
using ObmeDor.Core.Relational;
using ObmeDor.SerializationModel;

#nullable disable
namespace ObmeDor.Serialization.Converters
{
    /// <summary>
    /// The attribute makes the container share one instance, so the converter keeps no state beyond
    /// the dependency injected in its constructor.
    /// </summary>
    [SingleInstance(As = new[] { typeof(IFilterColumnClauseExpressionConverter) })]
    public class FilterColumnClauseExpressionConverter : ReferenceTypeConverter<FilterColumnClauseExpression, SColumnClauseExpression>, IFilterColumnClauseExpressionConverter
    {
        private ILocalColumnReferenceConverter localColumnReferenceConverter;

        public FilterColumnClauseExpressionConverter(
          ILocalColumnReferenceConverter localColumnReferenceConverter)
        {
            this.localColumnReferenceConverter = localColumnReferenceConverter;
        }

        protected override SColumnClauseExpression ToSerializationModelWhenNotNull(
          FilterColumnClauseExpression domainModel)
        {
            return new SColumnClauseExpression()
            {
                Value = this.localColumnReferenceConverter.ToSerializationModel(domainModel.Column)
            };
        }

        protected override FilterColumnClauseExpression ToDomainModelWhenNotNull(
          SColumnClauseExpression serializationModel)
        {
            // Whatever the column converter returns for Value, including a null, goes straight
            // into the constructor; no check is made here.
            return new FilterColumnClauseExpression(this.localColumnReferenceConverter.ToDomainModel(serializationModel.Value));
        }
    }
}
