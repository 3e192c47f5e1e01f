/*
 * Lists the setting categories for the Sage X3 Cloud package: the base "metadata" connection
 * category is followed by "service", and the inherited "companies" additional category is added.
 */
using System.Collections.Generic;
using Autofac.AttributeExtensions;
using ObmeDor.Core.Source;
using ObmeDor.ModelUpdating;

namespace ObmeDor.DataSource.SageX3.Smart
{
    [SingleInstance(As = new[] { typeof(IDataSourceSettingCategories) })]
    public class SageX3CloudDataSourceSettingCategories : SageX3DataSourceSettingCategories, IDataSourceSettingCategories
    {
        public override IEnumerable<DataSourcePackageId> AppliesTo
        {
            get { yield return SageX3Packages.SageX3CloudPackageId; }
        }

        public override IEnumerable<SettingCategory> ConnectionSettings
        {
            get
            {
                // The base categories are copied into the list before "service" is appended, so
                // the sequence is always "metadata", then "service". Because the getter is an
                // iterator, the list is rebuilt on each enumeration.
                var list = new List<SettingCategory>();
                list.AddRange(base.ConnectionSettings);
                list.Add(new SettingCategory("service"));
                foreach (var category in list)
                {
                    yield return category;
                }
            }
        }
    }
}
