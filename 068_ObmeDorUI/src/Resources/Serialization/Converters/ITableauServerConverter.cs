using Pelvazo.Collections;
using ObmeDor.SerializationModel;
using ObmeDor.Serialization.Converters;
using ObmeDor.Tableau.Server;
using Pelvazo.Primitives;

namespace ObmeDor.UI.Resources.Serialization.Converters
{
    /// <summary>
    /// Converts Maybe<TableauServerConnection> to and from its serialization model STableauServer; implemented by TableauServerConverter.
    /// </summary>
    public interface ITableauServerConverter : ISerializationConverter<Maybe<TableauServerConnection>, STableauServer>
    {
    }
}
