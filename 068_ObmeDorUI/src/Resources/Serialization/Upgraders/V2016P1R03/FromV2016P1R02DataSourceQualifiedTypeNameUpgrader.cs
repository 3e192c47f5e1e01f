/*
 * Rewrites the assembly-qualified names of three data source classes that moved to new namespaces
 * and assemblies, as a data source resource goes from V2016P1R02 to V2016P1R03. CanUpgrade limits
 * it to STypeProperties objects, and Upgrade maps their AssemblyQualifiedName through
 * GetConvertedAssemblyQualifiedName.
 */
using System;
using GarmeFen.Core.Resources;
using ObmeDor.UI.Resources.TypeInfo;
using Pelvazo.Serialization;

namespace ObmeDor.UI.Resources.Serialization.Upgraders.V2016P1R03
{
    /// <summary>
    /// Upgrades STypeProperties assembly qualified name reference when a data source is moved to a new assembly.
    /// </summary>
    public class FromV2016P1R02DataSourceQualifiedTypeNameUpgrader : IJObjectUpgrader
    {
        public Version FromVersion => DataSourceResourceVersion.V2016P1R02;
        public Version ToVersion => DataSourceResourceVersion.V2016P1R03;

        public void Upgrade(JsonObject json, IUpgradeMessageLogger logger)
        {
            // The property is always written back, even when the mapping leaves the name
            // unchanged.
            json["AssemblyQualifiedName"] = GetConvertedAssemblyQualifiedName(json.ValueAs<string>("AssemblyQualifiedName"));
        }

        /// <summary>
        /// Each comparison is exact. For example, "ObmeDor.Source.Odbc.OdbcDataSource,
        /// ObmeDor.Source.Odbc" becomes the ObmeDor.DataSource.Odbc name.
        /// </summary>
        private static string GetConvertedAssemblyQualifiedName(string oldTypeName)
        {
            if (oldTypeName == "ObmeDor.Source.Odbc.OdbcDataSource, ObmeDor.Source.Odbc")
                return "ObmeDor.DataSource.Odbc.OdbcDataSource, ObmeDor.DataSource.Odbc";
            if (oldTypeName == "ObmeDor.DataSources.RssBus.RssSalesforceDataSource, ObmeDor.DataSources.RssBus")
                return "ObmeDor.DataSource.Salesforce.RssSalesforceDataSource, ObmeDor.DataSource.Salesforce";
            if (oldTypeName == "ObmeDor.DataSources.DynamicsCrm.DynamicsCrmDataSource, ObmeDor.DataSources.DynamicsCrm")
                return  "ObmeDor.DataSource.DynamicsCrm.DynamicsCrmDataSource, ObmeDor.DataSource.DynamicsCrm";
            
            // Any other name, including one that has already been converted, is returned as is, so
            // running the upgrade a second time changes nothing.
            return oldTypeName;
        }

        public bool CanUpgrade(string qualifiedClassName)
        {
            return qualifiedClassName == "ObmeDor.SerializationModel.STypeProperties, ObmeDor.SerializationModel";
        }

        public void Downgrade(JsonObject json, IUpgradeMessageLogger logger) => throw new global::System.NotImplementedException();
    }
}
