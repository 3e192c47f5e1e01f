/*
 * Lets an options source hand itself to a visitor and return the visitor's result.
 */
using Pelvazo.Utilities;

namespace Pelvazo.DataSource.Api.Metadata.Model
{
    public partial interface ISettingOptions<TOption>
    {
        T Accept<T>(ISettingOptionsVisitor<T> visitor);
    }
}
