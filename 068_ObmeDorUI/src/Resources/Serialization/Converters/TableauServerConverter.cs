/*
 * Maps an optional server connection to and from its serialized record, where null stands for no
 * connection.
 */
using Pelvazo.Collections;
using ObmeDor.SerializationModel;
using ObmeDor.Serialization.Converters;
using ObmeDor.Tableau.Server;
using Pelvazo.Primitives;

namespace ObmeDor.UI.Resources.Serialization.Converters
{
    public class TableauServerConverter : ITableauServerConverter
    {
        public STableauServer ToSerializationModel(Maybe<TableauServerConnection> domainModel)
        {
            // Select maps a present connection to a new record, and OrNull yields null when there
            // is none; SiteName is cast to string for storage.
            return domainModel.Select(connectionInfo => new STableauServer
            {
                Server = connectionInfo.Server,
                Username = connectionInfo.Username,
                Password = connectionInfo.Password,
                SiteName = (string)connectionInfo.SiteName
            }).OrNull();
        }

        public Maybe<TableauServerConnection> ToDomainModel(STableauServer serializationModel)
        {
            if (serializationModel == null)
            {
                // A null record reads back as no connection, matching what ToSerializationModel
                // writes for None.
                return Maybe.None<TableauServerConnection>();
            }
            return new TableauServerConnection(serializationModel.Server, serializationModel.Username, serializationModel.Password, new SiteName(serializationModel.SiteName));
        }
    }
}
