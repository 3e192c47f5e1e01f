/*
 * Converts the settings of a row-count aggregation column between the domain model and its
 * serialization record. Each of the three properties goes to its own injected converter, and the
 * two overrides plug into ReferenceTypeConverter.
 */
using Autofac.AttributeExtensions;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Helpers;
using ObmeDor.SerializationModel;

namespace ObmeDor.Serialization.Converters
{
    [SingleInstance(As = [typeof(IRowCountAggregationConverter)])]
    public class RowCountAggregationConverter : ReferenceTypeConverter<RowCountAggregationColumnSettings, SRowCountAggregation>, IRowCountAggregationConverter
    {
        private readonly IColumnIdConverter columnIdConverter;
        private readonly IColumnDataTypeConverter dataTypeConverter;
        private readonly IDatabaseObjectNameConverter databaseObjectNameConverter;

        public RowCountAggregationConverter(IColumnIdConverter columnIdConverter, IColumnDataTypeConverter dataTypeConverter, IDatabaseObjectNameConverter databaseObjectNameConverter)
        {
            this.columnIdConverter = columnIdConverter;
            this.dataTypeConverter = dataTypeConverter;
            this.databaseObjectNameConverter = databaseObjectNameConverter;
        }

        protected override SRowCountAggregation ToSerializationModelWhenNotNull(RowCountAggregationColumnSettings domainModel)
        {
            return new SRowCountAggregation
            {
                ColumnId = columnIdConverter.ToSerializationModel(domainModel.OutputColumnId),
                Name = databaseObjectNameConverter.ToSerializationModel(domainModel.Name),
                DataType = dataTypeConverter.ToSerializationModel(domainModel.DataType)
            };
        }

        /// <summary>
        /// Arguments are positional and must keep the constructor's order of column id, name, then
        /// data type. Each is converted back by the same converter that wrote it.
        /// </summary>
        protected override RowCountAggregationColumnSettings ToDomainModelWhenNotNull(SRowCountAggregation serializationModel)
        {
            return new RowCountAggregationColumnSettings(
                columnIdConverter.ToDomainModel(serializationModel.ColumnId),
                databaseObjectNameConverter.ToDomainModel(serializationModel.Name),
                dataTypeConverter.ToDomainModel(serializationModel.DataType)
            );
        }
    }
}
