/*
 * Converts the API's TableCollection DTO, aliased DtoTableCollection, into this namespace's
 * TableCollection type.
 */
using DtoTableCollection = Pelvazo.DataSource.DynamicsAx.Api.Dto.TableCollection;

namespace ObmeDor.DataSource.DynamicsAx.Smart.VirtualCompanies.TableCollections
{
	public interface ITableCollectionConverter
	{
		TableCollection FromSerializationModel(DtoTableCollection serializationModel);
	}
}
