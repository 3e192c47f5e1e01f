using System.Linq;
using ObmeDor.SerializationModel;
using ObmeDor.Serialization.Converters;
using ObmeDor.Tableau;
using ObmeDor.Tableau.Server;
using ObmeDor.UI.Tableau;

namespace ObmeDor.UI.Resources.Serialization.Converters
{
    /// <summary>
    /// Converts ITableauPublishedMappings to and from its serialization model STableauPublishedMappings; implemented by TableauPublishedMappingsConverter.
    /// </summary>
    public interface ITableauPublishedMappingsConverter : ISerializationConverter<ITableauPublishedMappings, STableauPublishedMappings>
    {
    }
}
