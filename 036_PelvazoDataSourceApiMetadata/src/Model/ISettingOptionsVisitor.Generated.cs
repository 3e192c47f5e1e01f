/*
 * A visitor over three options kinds: static, dynamic and company. Each Visit is generic, so one
 * visitor handles any option type.
 */
using Pelvazo.Utilities;

namespace Pelvazo.DataSource.Api.Metadata.Model
{
    public partial interface ISettingOptionsVisitor<out T>
    {
        T Visit<TOption>(StaticOptions<TOption> staticOptions);
        T Visit<TOption>(DynamicOptions<TOption> dynamicOptions);
        T Visit<TOption>(CompanyOptions<TOption> companyOptions);
    }
}
