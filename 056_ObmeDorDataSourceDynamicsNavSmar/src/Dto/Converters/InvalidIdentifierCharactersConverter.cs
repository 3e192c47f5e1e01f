using Autofac.AttributeExtensions;
using Newtonsoft.Json;
using Pelvazo.DataSource.DynamicsNav.Api.Metadata;

namespace ObmeDor.DataSource.DynamicsNav.Smart.Dto.Converters
{
    /// <summary>
    /// The proxy's reply is the characters as a JSON string; no reply means no invalid characters.
    /// </summary>
    [SingleInstance(As = new[] { typeof(IInvalidIdentifierCharactersConverter) })]
    public class InvalidIdentifierCharactersConverter : IInvalidIdentifierCharactersConverter
    {
        public DynamicsNavInvalidIdentifierCharacters FromSerializationModel(string invalidCharacters)
        {
            return new DynamicsNavInvalidIdentifierCharacters(
                string.IsNullOrEmpty(invalidCharacters) ? string.Empty : JsonConvert.DeserializeObject<string>(invalidCharacters) ?? string.Empty);
        }
    }
}
