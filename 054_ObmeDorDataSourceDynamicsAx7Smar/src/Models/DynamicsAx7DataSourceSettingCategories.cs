/*
 * Declares the setting categories that the Dynamics AX 7 package groups its data source settings
 * into. The connection settings have two categories, keyed "service" and "sql", and the additional
 * settings have one, keyed "companies".
 */
using System.Collections.Generic;
using AttributeExtensions = Autofac.AttributeExtensions;
using ObmeDor.ModelUpdating;
using ObmeDor.DataSource.DynamicsAx.Smart;
using ObmeDor.Core.Source;

namespace ObmeDor.DataSource.DynamicsAx7.Smart.Models
{
    /// <summary>
    /// One shared instance is registered and exposed only as IDataSourceSettingCategories, so
    /// consumers tell it apart from other packages through AppliesTo.
    /// </summary>
    [AttributeExtensions.SingleInstance(As = [typeof(IDataSourceSettingCategories)])]
    public class DynamicsAx7DataSourceSettingCategories : IDataSourceSettingCategories
    {
        public IEnumerable<DataSourcePackageId> AppliesTo
        {
            get
            {
                yield return DynamicsAxPackages.DynamicsAx7PackageId;
            }
        }

        public IEnumerable<SettingCategory> ConnectionSettings
        {
            get
            {
                // Unlike the yield-based properties, this getter builds a fresh array on each
                // read, with the service connection listed before the SQL connection.
                SettingCategory[] collection = [
                    new SettingCategory("service", DynamicsAxSmartText.AosConnection_Heading),
                    new SettingCategory("sql", DynamicsAxSmartText.SourceConnection_Heading)
                ];
                return collection;
            }
        }

        public IEnumerable<SettingCategory> AdditionalSettings
        {
            get
            {
                yield return new SettingCategory("companies", DynamicsAxSmartText.CompanySelection_Heading);
            }
        }
    }
}
