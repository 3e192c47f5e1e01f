/*
 * Converts a VirtualCompanyLookup DTO from the API into a SourceLookup schema model.
 */
using Pelvazo.DataSource.DynamicsAx.Api.Dto;
using ObmeDor.DataSource.Schema;

namespace ObmeDor.DataSource.DynamicsAx.Smart.VirtualCompanies.SourceLookups
{
	public interface IFromDtoSourceLookupConverter
	{
		SourceLookup FromSerializationModel(VirtualCompanyLookup virtualCompanyLookup);
	}
}
