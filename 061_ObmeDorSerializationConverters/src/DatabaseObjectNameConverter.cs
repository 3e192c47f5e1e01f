/*
 * Converts a database object name to and from SDatabaseObjectName, which holds three parts: the
 * display name, the database name, and a flag telling whether the display name is used for the
 * database. The two names go through the injected display name and database name converters. The
 * flag is copied as it is.
 */
using ObmeDor.Core.DomainModel;
using ObmeDor.SerializationModel;
using Autofac.AttributeExtensions;

namespace ObmeDor.Serialization.Converters
{
    [SingleInstance(As = new[] { typeof(IDatabaseObjectNameConverter) })]
    public class DatabaseObjectNameConverter : ReferenceTypeConverter<IDatabaseObjectName, SDatabaseObjectName>, IDatabaseObjectNameConverter
    {
        private IDatabaseNameConverter _databaseNameConverter;
        private IDisplayNameConverter _displayNameConverter;

        public DatabaseObjectNameConverter(
            IDatabaseNameConverter databaseNameConverter,
            IDisplayNameConverter displayNameConverter)
        {
            _databaseNameConverter = databaseNameConverter;
            _displayNameConverter = displayNameConverter;
        }

        // The database name is read from SerializableDatabaseName, and the flag is stored next to
        // it rather than folded into it. The constructor on the way back therefore receives both
        // exactly as they were stored.
        protected override SDatabaseObjectName ToSerializationModelWhenNotNull(IDatabaseObjectName domainModel)
        {
            return new SDatabaseObjectName()
            {
                Display = _displayNameConverter.ToSerializationModel(domainModel.Display),
                Database = _databaseNameConverter.ToSerializationModel(domainModel.SerializableDatabaseName),
                ShouldUseDisplayForDatabase = domainModel.ShouldUseDisplayForDatabase,
            };
        }

        protected override IDatabaseObjectName ToDomainModelWhenNotNull(SDatabaseObjectName serializationModel)
        {
            return new DatabaseObjectName(
                _displayNameConverter.ToDomainModel(serializationModel.Display),
                _databaseNameConverter.ToDomainModel(serializationModel.Database),
                serializationModel.ShouldUseDisplayForDatabase);
        }
    }
}
