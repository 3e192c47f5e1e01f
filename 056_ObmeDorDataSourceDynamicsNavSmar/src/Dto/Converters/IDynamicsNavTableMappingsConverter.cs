/*
 * Declares one conversion from the API's serialization-model table mapping DTO into
 * IDimensionTableMapping, which exposes only a table id.
 */
namespace ObmeDor.DataSource.DynamicsNav.Smart.Dto.Converters;

using ObmeDor.DataSource.DynamicsNav.Smart.Metadata;

public interface IDynamicsNavTableMappingsConverter
{
	IDimensionTableMapping FromSerializationModel(Pelvazo.DataSource.DynamicsNav.Api.Dto.DynamicsNavTableMapping mapping);
}
