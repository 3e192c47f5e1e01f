/*
 * Declares the setting categories for configuring an AX 5 data source. Connection settings have a
 * service category and an sql category, and additional settings have a companies category. Each
 * category pairs a short key with heading text.
 */
using Autofac.AttributeExtensions;
using System.Collections.Generic;
using ObmeDor.DataSource.DynamicsAx.Smart;
using ObmeDor.ModelUpdating;
using Pelvazo.Utilities;

namespace ObmeDor.DataSource.DynamicsAx5.Smart.Models
{
    [SingleInstance(As = new[] { typeof(IDataSourceSettingCategories) })]
    public class DynamicsAx5DataSourceSettingCategories : IDataSourceSettingCategories
    {
        // This property and AdditionalSettings build a new array on every read, whereas AppliesTo
        // is created once.
        public IEnumerable<SettingCategory> ConnectionSettings => new []
        {
            new SettingCategory("service", DynamicsAxSmartText.AosConnection_Heading),
            new SettingCategory("sql", DynamicsAxSmartText.SourceConnection_Heading),
        };

        public IEnumerable<SettingCategory> AdditionalSettings => new[]
        {
            new SettingCategory("companies", DynamicsAxSmartText.CompanySelection_Heading),
        };

        // Restricts these categories to the AX 5 package.
        public IEnumerable<Core.Source.DataSourcePackageId> AppliesTo { get; } = new[]
        {
            DynamicsAxPackages.DynamicsAx5PackageId,
        };
    }
}
