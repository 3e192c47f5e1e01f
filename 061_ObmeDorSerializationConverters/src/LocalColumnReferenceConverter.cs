/*
 * Converts a column reference between ILocalColumnReference and SColumnReference. It has three
 * parts: the column id, the display name and the database name, each handled by its own injected
 * converter. When reading back, the column id is resolved first, and a reference whose id converts
 * to null becomes a NullLocalColumnReference. The display name and database name are then not used
 * at all.
 */
namespace ObmeDor.Serialization.Converters
{
	using Autofac.AttributeExtensions;
	using ObmeDor.Core.DomainModel;
	using ObmeDor.Core.DomainModel.Pipelines;
	using ObmeDor.Core.Relational;
	using ObmeDor.Serialization;
	using ObmeDor.SerializationModel;

    [SingleInstanceAttribute(As = new[] { typeof(ILocalColumnReferenceConverter) })]
    public class LocalColumnReferenceConverter : ReferenceTypeConverter<ILocalColumnReference, SColumnReference>, ILocalColumnReferenceConverter
    {
        private IColumnIdConverter columnIdConverter;
        private IDisplayNameConverter displayNameConverter;
        private IDatabaseNameConverter databaseNameConverter;

        public LocalColumnReferenceConverter(IColumnIdConverter columnIdConverter, IDisplayNameConverter displayNameConverter, IDatabaseNameConverter databaseNameConverter)
        {
            this.columnIdConverter = columnIdConverter;
            this.displayNameConverter = displayNameConverter;
            this.databaseNameConverter = databaseNameConverter;
        }

        #region IReferenceTypeConverter

        protected override SColumnReference ToSerializationModelWhenNotNull(ILocalColumnReference domainModel)
        {
            return new SColumnReference()
            {
                ColumnId = this.columnIdConverter.ToSerializationModel(domainModel.ColumnId),
                Name = this.displayNameConverter.ToSerializationModel(domainModel.Name),
                DatabaseName = this.databaseNameConverter.ToSerializationModel(domainModel.DatabaseName),
            };
        }

        // The column id decides which kind of reference is built, so it is converted before
        // anything else.
        protected override ILocalColumnReference ToDomainModelWhenNotNull(SColumnReference serializationModel)
        {
            var columnId = this.columnIdConverter.ToDomainModel(serializationModel.ColumnId);
            if (columnId != null)
            {
                return this.CreateLocalColumnReference(columnId, serializationModel);
            }
            else
            {
                // This fallback lets callers always receive an ILocalColumnReference object
                // instead of null, even when the serialized id is missing.
                return new NullLocalColumnReference();
            }
        }

        // This is reached only with a non-null columnId. The names are converted here, so they are
        // not converted at all on the fallback path.
        private ILocalColumnReference CreateLocalColumnReference(ColumnId columnId, SColumnReference columnReference)
        {
            var name = this.displayNameConverter.ToDomainModel(columnReference.Name);
            var dbName = this.databaseNameConverter.ToDomainModel(columnReference.DatabaseName);
            return new LocalColumnReference(columnId, name, dbName);
        }

		#endregion
	}
}
