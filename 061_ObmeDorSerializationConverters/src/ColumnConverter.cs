/*
 * Translates a column definition between IColumn and SColumn by handing each of its four parts to
 * a dedicated converter. Both the column's own Id and its ParentColumnId go through the same
 * column id converter. The name goes through the database object name converter and the type
 * through the column data type converter. Reading back rebuilds a Column from the four converted
 * parts.
 */
namespace ObmeDor.Serialization.Converters
{
    using Autofac.AttributeExtensions;
    using ObmeDor.Core.Relational;
    using ObmeDor.Serialization;
    using ObmeDor.Serialization.Converters.Core;
    using ObmeDor.SerializationModel;

    [SingleInstanceAttribute(As = new[] { typeof(IColumnConverter) })]
    public class ColumnConverter : ReferenceTypeConverter<IColumn, SColumn>, IColumnConverter
    {
        // The same converter serves both the column's identity and its parent reference, so the
        // two fields are always encoded the same way.
        private IColumnIdConverter columnIdConverter;
        private IColumnDataTypeConverter dataTypeConverter;
        private IDatabaseObjectNameConverter databaseObjectNameConverter;

        public ColumnConverter(IColumnIdConverter columnIdConverter, IColumnDataTypeConverter dataTypeConverter, IDatabaseObjectNameConverter databaseObjectNameConverter)
        {
            this.columnIdConverter = columnIdConverter;
            this.dataTypeConverter = dataTypeConverter;
            this.databaseObjectNameConverter = databaseObjectNameConverter;
        }

        #region IReferenceTypeConverter

        protected override SColumn ToSerializationModelWhenNotNull(IColumn domainModel)
        {
            return new SColumn()
            {
                Id = this.columnIdConverter.ToSerializationModel(domainModel.Id),
                ParentColumnId = this.columnIdConverter.ToSerializationModel(domainModel.ParentColumnId),
                Name = this.databaseObjectNameConverter.ToSerializationModel(domainModel.Name),
                DataType = this.dataTypeConverter.ToSerializationModel(domainModel.DataType),
            };
        }

        protected override IColumn ToDomainModelWhenNotNull(SColumn serializationModel)
        {
            // Each part is converted into a local first so that the constructor call below can
            // name its arguments in the order the constructor expects.
            var columnId = this.columnIdConverter.ToDomainModel(serializationModel.Id);
            var parentColumnId = this.columnIdConverter.ToDomainModel(serializationModel.ParentColumnId);
            var name = this.databaseObjectNameConverter.ToDomainModel(serializationModel.Name);
            var dataType = this.dataTypeConverter.ToDomainModel(serializationModel.DataType);
            // Argument order is id, name, data type, parent id; swapping columnId and parentColumnId compiles but
            // silently corrupts the hierarchy.
            return new Column(columnId, name, dataType, parentColumnId);
        }

		#endregion
	}
}
