/*
 * Converts a set of selected columns between ColumnSelection and SColumnSelection. When
 * serializing, each ColumnId is unwrapped to its raw Value. When reading back, each raw value is
 * wrapped in a new ColumnId. The order of the entries is kept in both directions.
 */
namespace ObmeDor.Serialization.Converters
{
    using System.Linq;
    using Autofac.AttributeExtensions;
    using ObmeDor.Core.DomainModel.Pipelines.Transforms.Initial;
    using ObmeDor.Core.Relational;
    using ObmeDor.Serialization;
    using ObmeDor.SerializationModel;

    [SingleInstanceAttribute(As = new[] { typeof(IColumnSelectionConverter) })]
    public class ColumnSelectionConverter : ReferenceTypeConverter<ColumnSelection, SColumnSelection>, IColumnSelectionConverter
    {
        #region IReferenceTypeConverter

        protected override SColumnSelection ToSerializationModelWhenNotNull(ColumnSelection domainModel)
        {
            return new SColumnSelection()
            {
                Columns = domainModel
                    .ColumnIds
                    .Select(cid => cid.Value)
                    .ToList()
            };
        }

        protected override ColumnSelection ToDomainModelWhenNotNull(SColumnSelection serializationModel)
        {
            // The Select is deferred, so the ColumnId objects are created only when
            // ColumnSelection enumerates the sequence it receives.
            return new ColumnSelection(serializationModel
                .Columns
                .Select(c => new ColumnId(c)));
        }

        #endregion
    }
}
