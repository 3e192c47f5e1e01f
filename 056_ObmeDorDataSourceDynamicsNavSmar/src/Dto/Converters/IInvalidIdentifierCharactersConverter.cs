/*
 * Turns a raw string of invalid identifier characters into the API metadata
 * DynamicsNavInvalidIdentifierCharacters value.
 */
namespace ObmeDor.DataSource.DynamicsNav.Smart.Dto.Converters;

using Pelvazo.DataSource.DynamicsNav.Api.Metadata;

public interface IInvalidIdentifierCharactersConverter
{
	DynamicsNavInvalidIdentifierCharacters FromSerializationModel(string invalidCharacters);
}
