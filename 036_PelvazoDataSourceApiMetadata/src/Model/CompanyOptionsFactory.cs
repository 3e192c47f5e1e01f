/*
 * Returns a new CompanyOptions on every Create call and never uses the key it receives.
 */
using Pelvazo.DataSource.Api.Common;

namespace Pelvazo.DataSource.Api.Metadata.Model
{
    internal class CompanyOptionsFactory<TOption> : ISettingOptionsFactory<TOption>
    {
        public ISettingOptions<TOption> Create(string key)
        {
            return new CompanyOptions<TOption>();
        }
    }
}
