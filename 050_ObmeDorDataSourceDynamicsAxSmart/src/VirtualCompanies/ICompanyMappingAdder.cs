/*
 * Adds a company ColumnMapping to a relationship, and its two overloads take either flexible or
 * cube relationship state.
 */
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.DataSource.DynamicsAx.Smart.CompanyColumn;

namespace ObmeDor.DataSource.DynamicsAx.Smart.VirtualCompanies
{
	public interface ICompanyMappingAdder
	{
		void AddCompanyMapping(IFlexibleRelationshipState relationship, ColumnMapping companyMapping);
		void AddCompanyMapping(ICubeRelationshipState relationship, ColumnMapping companyMapping);
	}
}
