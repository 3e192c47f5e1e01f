/*
 * Declares one conversion from the API's serialization-model dimension DTO into the
 * IDynamicsNavDimension metadata view.
 */
namespace ObmeDor.DataSource.DynamicsNav.Smart.Dto.Converters;

using ObmeDor.DataSource.DynamicsNav.Smart.Metadata;

public interface IDynamicsNavDimensionsConverter
{
	IDynamicsNavDimension FromSerializationModel(Pelvazo.DataSource.DynamicsNav.Api.Dto.DynamicsNavDimension dimension);
}
