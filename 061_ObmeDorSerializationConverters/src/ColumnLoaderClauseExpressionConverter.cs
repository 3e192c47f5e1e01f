/*
 * Converts the column-name expression used by loader filter clauses to and from
 * SColumnSourceClauseExpression. The only field, ColumnName, is copied across unchanged in both
 * directions.
 */
namespace ObmeDor.Serialization.Converters
{
	using Autofac.AttributeExtensions;
	using ObmeDor.Core.DomainModel.Pipelines.Loaders.Filter;
	using ObmeDor.SerializationModel;

	/// <summary>
	/// AsImplementedInterfaces = false keeps Autofac from registering this class under its
	/// interfaces, so consumers resolve it by its concrete type.
	/// </summary>
	[SingleInstanceAttribute(AsImplementedInterfaces = false)]
    public class ColumnLoaderClauseExpressionConverter : ReferenceTypeConverter<ColumnLoaderClauseExpression, SColumnSourceClauseExpression>
    {
        #region IReferenceTypeConverter

        protected override SColumnSourceClauseExpression ToSerializationModelWhenNotNull(ColumnLoaderClauseExpression domainModel)
        {
            return new SColumnSourceClauseExpression()
            {
                ColumnName = domainModel.ColumnName,
            };
        }

        protected override ColumnLoaderClauseExpression ToDomainModelWhenNotNull(SColumnSourceClauseExpression serializationModel)
        {
            return new ColumnLoaderClauseExpression(serializationModel.ColumnName);
        }
        #endregion
    }
}
