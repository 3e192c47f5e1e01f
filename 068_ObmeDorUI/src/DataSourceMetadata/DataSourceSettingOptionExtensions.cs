/*
 * Lets callers branch on which of three kinds a setting's options are by passing a lambda for
 * each. It uses a type switch instead of a visitor, so only these three classes are recognised,
 * and anything else throws.
 */
using System;
using Pelvazo.Attributes;
using Pelvazo.DataSource.Api.Metadata.Model;

namespace ObmeDor.UI.DataSourceMetadata;

public static class DataSourceSettingOptionExtensions
{
    public static T Match<T, TOption>(this ISettingOptions<TOption> options,
                                      [InstantHandle] Func<StaticOptions<TOption>, T>
                                          staticOptions,
                                      [InstantHandle] Func<DynamicOptions<TOption>, T>
                                          dynamicOptions,
                                      [InstantHandle] Func<CompanyOptions<TOption>, T>
                                          companyOptions)
    {
        switch (options)
        {
            // Cases are tested in order, so a type matching more than one pattern goes to the
            // first.
            case StaticOptions<TOption> staticOption: return staticOptions(staticOption);
            case DynamicOptions<TOption> dynamicOption: return dynamicOptions(dynamicOption);
            case CompanyOptions<TOption> companyOption: return companyOptions(companyOption);
            // Reached by any other ISettingOptions implementation and also by null, since no type
            // pattern matches null.
            default:
                throw new ArgumentOutOfRangeException(nameof(options));
        }
    }
}
