/*
 * Declares, for the NAV package only, the settings categories a data source shows: a "general"
 * connection category without a heading and a "companies" category headed by the company-selection
 * text. Each property read builds a new array.
 */
using System.Collections.Generic;
using Autofac.AttributeExtensions;
using ObmeDor.Core.Source;
using ObmeDor.ModelUpdating;
using ANavPackages = ObmeDor.DataSource.DynamicsNav.Smart.DynamicsNavPackages;

namespace ObmeDor.DataSource.DynamicsNav.Smart
{
    [SingleInstance(As = new[] { typeof(IDataSourceSettingCategories) })]
    public class DynamicsNavDataSourceSettingCategories : IDataSourceSettingCategories
    {
        public IEnumerable<DataSourcePackageId> AppliesTo => new[]
        {
            ANavPackages.NavPackageId
        };

        public IEnumerable<SettingCategory> ConnectionSettings => new[]
        {
            new SettingCategory("general", null)
        };

        public IEnumerable<SettingCategory> AdditionalSettings => new[]
        {
            new SettingCategory("companies", DynamicsNavText.CompanySelection_Heading)
        };
    }
}
