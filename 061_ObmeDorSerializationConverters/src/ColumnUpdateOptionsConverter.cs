/*
 * Translates the options for updating a column between ColumnUpdateOptions and
 * SColumnUpdateOptions. The domain type nests the display name and the database name options under
 * NameUpdateOptions, while the serialized type holds them as top-level fields alongside DataType.
 * Each part is delegated to its own injected converter, so this class only reshapes the structure.
 */
namespace ObmeDor.Serialization.Converters
{
    using Autofac.AttributeExtensions;
    using ObmeDor.Core.Relational;
    using ObmeDor.Serialization.Converters.Core;
    using ObmeDor.SerializationModel;

    [SingleInstanceAttribute(As = new[] { typeof(IColumnUpdateOptionsConverter) })]
    public class ColumnUpdateOptionsConverter : ReferenceTypeConverter<ColumnUpdateOptions, SColumnUpdateOptions>, IColumnUpdateOptionsConverter
    {
		private IColumnDataTypeConverter columnDataTypeConverter;
		private IDatabaseNameUpdateOptionsConverter databaseNameUpdateOptionsConverter;
		private IDisplayNameConverter displayNameConverter;

        public ColumnUpdateOptionsConverter(IColumnDataTypeConverter columnDataTypeConverter, IDatabaseNameUpdateOptionsConverter databaseNameUpdateOptionsConverter, IDisplayNameConverter displayNameConverter)
        {
            this.columnDataTypeConverter = columnDataTypeConverter;
            this.databaseNameUpdateOptionsConverter = databaseNameUpdateOptionsConverter;
            this.displayNameConverter = displayNameConverter;
        }

        #region IReferenceTypeConverter

        protected override SColumnUpdateOptions ToSerializationModelWhenNotNull(ColumnUpdateOptions domainModel)
        {
            return new SColumnUpdateOptions()
            {
                DisplayName = this.displayNameConverter.ToSerializationModel(domainModel.NameUpdateOptions.Display),
                DatabaseOptions = this.databaseNameUpdateOptionsConverter.ToSerializationModel(domainModel.NameUpdateOptions.DatabaseOptions),
                DataType = this.columnDataTypeConverter.ToSerializationModel(domainModel.DataType),
            };
        }

        protected override ColumnUpdateOptions ToDomainModelWhenNotNull(SColumnUpdateOptions serializationModel)
        {
            return new ColumnUpdateOptions()
            {
                DataType = this.columnDataTypeConverter.ToDomainModel(serializationModel.DataType),
                NameUpdateOptions =
                {
                    Display = this.displayNameConverter.ToDomainModel(serializationModel.DisplayName),
                    DatabaseOptions = this.databaseNameUpdateOptionsConverter.ToDomainModel(serializationModel.DatabaseOptions),
                },
            };
        }

		#endregion
	}
}
