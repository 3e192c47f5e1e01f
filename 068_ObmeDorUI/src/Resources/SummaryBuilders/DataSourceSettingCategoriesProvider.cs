/*
 * Maps each package id to the settings-category object that lists it, using a dictionary built
 * once in the constructor.
 */
namespace ObmeDor.UI.Resources.SummaryBuilders;

using System.Collections.Generic;
using System.Linq;
using Autofac.AttributeExtensions;
using Pelvazo.Collections;
using ObmeDor.Core.Source;
using ObmeDor.ModelUpdating;

[SingleInstance(As = [typeof(IDataSourceSettingCategoriesProvider)])]
public class DataSourceSettingCategoriesProvider : IDataSourceSettingCategoriesProvider
{
    private readonly IReadOnlyDictionary<DataSourcePackageId, IDataSourceSettingCategories> _builders;

    /// <summary>
    /// If two objects claim the same package id, ToDictionary throws. An object with an empty
    /// AppliesTo adds no entries.
    /// </summary>
    public DataSourceSettingCategoriesProvider(IEnumerable<IDataSourceSettingCategories> categories) =>
        _builders = categories
            .SelectMany(builder =>
                builder.AppliesTo.Select(packageId => (packageId, builder)))
            .ToDictionary(kvp => kvp.Item1, kvp => kvp.Item2);

    /// <summary>
    /// Looks up the constructor's map; the nullable return type allows for an unmatched id.
    /// </summary>
    public IDataSourceSettingCategories? GetCategories(DataSourcePackageId packageId) =>
        _builders.Get(packageId);
}
