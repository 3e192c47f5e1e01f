/*
 * Selection policy that treats every company as selected, whatever value is passed in.
 */
using ObmeDor.DataSource.Schema;

namespace ObmeDor.Core.DomainModel.Processing;

public class AllCompanies : ISelectedCompanies
{
   public bool IsCompanySelected(CompanyValue company) => true;
}
