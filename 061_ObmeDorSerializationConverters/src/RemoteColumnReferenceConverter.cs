/*
 * Converts a remote column reference between the domain IRemoteColumnReference and the
 * serialization SColumnReference. The column id, display name and database name each go to a
 * separate injected converter.
 */
using Autofac;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.SerializationModel;
using Autofac.AttributeExtensions;

namespace ObmeDor.Serialization.Converters
{
    [SingleInstance(As = new[] { typeof(IRemoteColumnReferenceConverter) })]
    public class RemoteColumnReferenceConverter : ReferenceTypeConverter<IRemoteColumnReference, SColumnReference>, IRemoteColumnReferenceConverter
    {
        private readonly IColumnIdConverter columnIdConverter;
        private readonly IDisplayNameConverter displayNameConverter;
        private readonly IDatabaseNameConverter databaseNameConverter;

        public RemoteColumnReferenceConverter(IColumnIdConverter columnIdConverter, IDisplayNameConverter displayNameConverter, IDatabaseNameConverter databaseNameConverter)
        {
            this.columnIdConverter = columnIdConverter;
            this.displayNameConverter = displayNameConverter;
            this.databaseNameConverter = databaseNameConverter;
        }

        // Serialization has no null branch: all three parts are converted whatever the column id
        // is.
        protected override SColumnReference ToSerializationModelWhenNotNull(IRemoteColumnReference domainModel)
            => new SColumnReference
            {
                Name = displayNameConverter.ToSerializationModel(domainModel.Name),
                ColumnId = columnIdConverter.ToSerializationModel(domainModel.ColumnId),
                DatabaseName = databaseNameConverter.ToSerializationModel(domainModel.DatabaseName),
            };

        protected override IRemoteColumnReference ToDomainModelWhenNotNull(SColumnReference serializationModel)
        {
            var columnId = columnIdConverter.ToDomainModel(serializationModel.ColumnId);

            // When the column id converter yields null, the result is a NullRemoteColumnReference,
            // and the stored name and database name are never read. For example, a serialized
            // reference whose id converts to null comes back as the null object even if it still
            // carries a name.
            if (columnId == null)
                return new NullRemoteColumnReference();

            return new RemoteColumnReference(columnId, displayNameConverter.ToDomainModel(serializationModel.Name), databaseNameConverter.ToDomainModel(serializationModel.DatabaseName));
        }
    }
}
