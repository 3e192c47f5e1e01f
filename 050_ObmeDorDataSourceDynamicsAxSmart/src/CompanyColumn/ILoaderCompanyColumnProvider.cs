/*
 * Declares finding a loader's company column and testing a column id, where the test may return
 * null.
 */
using ObmeDor.Core.Relational;

namespace ObmeDor.DataSource.DynamicsAx.Smart.CompanyColumn
{
    public interface ILoaderCompanyColumnProvider
    {
        IColumn GetCompanyColumn();

        bool? IsCompanyColumn(ColumnId columnId);
    }
}
