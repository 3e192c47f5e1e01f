/*
 * Converts database name update options to and from SDatabaseNameUpdateOptions and passes the name
 * itself to the injected database name converter. The serialized form holds only an optional
 * database name, and whether it is present picks which factory rebuilds the options.
 */
using ObmeDor.Core.Relational;
using ObmeDor.SerializationModel;
using Autofac.AttributeExtensions;

namespace ObmeDor.Serialization.Converters
{
    [SingleInstance(As = new[] { typeof(IDatabaseNameUpdateOptionsConverter), })]
    public class DatabaseNameUpdateOptionsConverter : ReferenceTypeConverter<DatabaseNameUpdateOptions, SDatabaseNameUpdateOptions>, IDatabaseNameUpdateOptionsConverter
    {
        private IDatabaseNameConverter _databaseNameConverter;

        public DatabaseNameUpdateOptionsConverter(IDatabaseNameConverter databaseNameConverter)
        {
            _databaseNameConverter = databaseNameConverter;
        }

        // Only the Database property of the options is written, through the database name
        // converter.
        protected override SDatabaseNameUpdateOptions ToSerializationModelWhenNotNull(DatabaseNameUpdateOptions domainModel)
        {
            return new SDatabaseNameUpdateOptions()
            {
                DatabaseName = _databaseNameConverter.ToSerializationModel(domainModel.Database),
            };
        }

        // A null DatabaseName selects CreateForUseDisplay. Any other value is converted to a
        // DatabaseName and passed to CreateForDatabase.
        protected override DatabaseNameUpdateOptions ToDomainModelWhenNotNull(SDatabaseNameUpdateOptions serializationModel)
        {
            if (serializationModel.DatabaseName == null)
            {
                return DatabaseNameUpdateOptions.CreateForUseDisplay();
            }
            else
            {
                return DatabaseNameUpdateOptions.CreateForDatabase(
                    _databaseNameConverter.ToDomainModel(serializationModel.DatabaseName));
            }
        }
    }
}
