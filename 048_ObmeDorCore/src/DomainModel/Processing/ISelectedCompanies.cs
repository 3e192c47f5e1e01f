/*
 * Declares a per-company predicate that tests whether a CompanyValue is selected.
 */
using ObmeDor.DataSource.Schema;

namespace ObmeDor.Core.DomainModel.Processing
{
    public interface ISelectedCompanies
    {
        bool IsCompanySelected(CompanyValue company);
    }
}
