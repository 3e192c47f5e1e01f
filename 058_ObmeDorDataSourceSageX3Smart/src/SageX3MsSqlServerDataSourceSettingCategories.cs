/*
 * Lists the setting categories for the Sage X3 SQL Server package: the base "metadata" connection
 * category is followed by "sql", and the inherited "companies" additional category is added.
 */
using System.Collections.Generic;
using Autofac.AttributeExtensions;
using ObmeDor.Core.Source;
using ObmeDor.ModelUpdating;

namespace ObmeDor.DataSource.SageX3.Smart
{
    [SingleInstance(As = new[] { typeof(IDataSourceSettingCategories) })]
    public class SageX3MsSqlServerDataSourceSettingCategories : SageX3DataSourceSettingCategories, IDataSourceSettingCategories
    {
        public override IEnumerable<DataSourcePackageId> AppliesTo
        {
            get { yield return SageX3Packages.SageX3MsSqlServerPackageId; }
        }

        public override IEnumerable<SettingCategory> ConnectionSettings
        {
            get
            {
                // The base categories are copied first and "sql" is appended, so the order is
                // "metadata", then "sql". The iterator rebuilds the list on each enumeration.
                var list = new List<SettingCategory>();
                list.AddRange(base.ConnectionSettings);
                list.Add(new SettingCategory("sql"));
                foreach (var category in list)
                {
                    yield return category;
                }
            }
        }
    }
}
