/*
 * Converts the API's SourceRelationship DTO, aliased DtoSourceRelationship, into the schema
 * SourceRelationship type.
 */
using ObmeDor.DataSource.Schema;
using DtoSourceRelationship = Pelvazo.DataSource.DynamicsAx.Api.Dto.SourceRelationship;

namespace ObmeDor.DataSource.DynamicsAx.Smart.VirtualCompanies.SourceLookups
{
	public interface ISourceRelationshipConverter
	{
		SourceRelationship FromSerializationModel(DtoSourceRelationship relationship);
	}
}
