using Autofac.AttributeExtensions;
using ObmeDor.Core.Tableau;
using ObmeDor.Serialization.Converters;
using ObmeDor.SerializationModel;
using ObmeDor.Tableau.Server;

namespace ObmeDor.UI.Serialization
{
    /// <summary>
    /// Converts TableauOptions to and from its serialization model STableauOptions; implemented by TableauOptionsConverter.
    /// </summary>
    public interface ITableauOptionsConverter : ISerializationConverter<TableauOptions, STableauOptions>
    {
    }
}
