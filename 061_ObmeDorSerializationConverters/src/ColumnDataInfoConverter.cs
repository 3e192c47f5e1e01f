/*
 * Copies column profiling statistics between ColumnDataInfo and SColumnDataInfo. The scalar counts
 * and flags are copied field by field. The value-count map is flattened into a list of SValueCount
 * entries for serialization and rebuilt into a dictionary on the way back.
 */
namespace ObmeDor.Serialization.Converters
{
    using System.Linq;
    using Autofac.AttributeExtensions;
    using Pelvazo.Collections;
    using ObmeDor.Core.Relational.Profiling;
    using ObmeDor.SerializationModel;

    [SingleInstanceAttribute(As = new[] { typeof(IColumnDataInfoConverter) })]
    public class ColumnDataInfoConverter : ReferenceTypeConverter<ColumnDataInfo, SColumnDataInfo>, IColumnDataInfoConverter
    {
        #region IReferenceTypeConverter

        protected override SColumnDataInfo ToSerializationModelWhenNotNull(ColumnDataInfo domainModel)
        {
            // ValueCounts becomes one SValueCount(key, count) for each dictionary entry. For
            // example, a map with "x" counted 3 times and "y" counted once gives a list of two
            // entries.
            return new SColumnDataInfo
            {
                DistinctCount = domainModel.DistinctCount,
                IsIntValues = domainModel.IsIntValues,
                MaxValue = domainModel.MaxValue,
                NullCount = domainModel.NullCount,
                NullOrEmptyCount = domainModel.NullOrEmptyCount,
                RowsCount = domainModel.RowsCount,
                ValueCounts = domainModel.ValueCounts.Select(c => new SValueCount(c.Key, c.Value)).ToList(),
            };
        }

        protected override ColumnDataInfo ToDomainModelWhenNotNull(SColumnDataInfo serializationModel)
        {
            // The arguments here are positional and must follow the constructor's parameter order
            // (rows, distinct, null, null-or-empty, max, int flag, counts), which is not the order
            // of the initializer above.
            return new ColumnDataInfo(
                serializationModel.RowsCount,
                serializationModel.DistinctCount,
                serializationModel.NullCount,
                serializationModel.NullOrEmptyCount,
                serializationModel.MaxValue,
                serializationModel.IsIntValues,
				serializationModel.ValueCounts.ToDictionarySafe(c => c.Value, c => c.Count));
        }

        #endregion
    }
}
