/*
 * Wraps and unwraps a column identifier. The domain ColumnId and the serialized SColumnId each
 * carry only a Value, which is copied across unchanged in both directions.
 */
namespace ObmeDor.Serialization.Converters
{
    using Autofac.AttributeExtensions;
    using ObmeDor.Core.Relational;
    using ObmeDor.Serialization;
    using ObmeDor.SerializationModel;

    [SingleInstanceAttribute(As = new[] { typeof(IColumnIdConverter) })]
    public class ColumnIdConverter : ReferenceTypeConverter<ColumnId, SColumnId>, IColumnIdConverter
    {
        #region ReferenceTypeConverter

        // Each call allocates a new SColumnId, so the result shares no object with the domain id.
        protected override SColumnId ToSerializationModelWhenNotNull(ColumnId domainModel)
        {
            return new SColumnId()
            {
                Value = domainModel.Value,
            };
        }

        protected override ColumnId ToDomainModelWhenNotNull(SColumnId serializationModel)
        {
            return new ColumnId(serializationModel.Value);
        }

        #endregion
    }
}
