/*
 * Answers whether a data source is licensed, either asynchronously by package id or synchronously
 * from a license object.
 */
using System.Threading.Tasks;
using Pelvazo.DataSource.Api.Metadata.Model;
using ObmeDor.Core.Source;

namespace ObmeDor.UI.Helper
{
    public interface IDataSourceLicenseStore
    {
        Task<bool> IsLicensedAsync(DataSourcePackageId dataSourcePackageId);
        bool IsLicensed(IDataSourceLicense license);
    }
}
