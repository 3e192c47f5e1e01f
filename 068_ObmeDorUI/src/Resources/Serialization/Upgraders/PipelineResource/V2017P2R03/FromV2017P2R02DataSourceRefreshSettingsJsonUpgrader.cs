/*
 * Converts the stored data-source refresh settings of table and query loaders into the V2017P2R03
 * shape. For each loader it looks up the referenced data-source resource's XML to find the
 * data-source type. It then hands the loader's schema-setting summary and that type to the loader
 * upgrader, which rebuilds the settings in place.
 */
using System;
using GarmeFen.Core.Persistence;
using GarmeFen.Core.Resources;
using Pelvazo.Serialization;
using Pelvazo.Text.Xml;

namespace ObmeDor.UI.Resources.Serialization.Upgraders.PipelineResource.V2017P2R03
{
    public class FromV2017P2R02DataSourceRefreshSettingsJsonUpgrader : IJObjectUpgradeTransform
    {
        #region Private declarations

        private readonly IResourceXmlProvider _resourceXmlProvider;
        private readonly IFromV2017P2R02SFromDataSourceLoaderUpgrader _dataSourceLoaderUpgrader;
        #endregion

        #region Constructor

        public FromV2017P2R02DataSourceRefreshSettingsJsonUpgrader(IResourceXmlProvider resourceXmlProvider, IFromV2017P2R02SFromDataSourceLoaderUpgrader dataSourceLoaderUpgrader)
        {
            _resourceXmlProvider = resourceXmlProvider;
            _dataSourceLoaderUpgrader = dataSourceLoaderUpgrader;
        }

        #endregion

        #region IJObjectUpgradeTransform

        public void Upgrade(JsonObject json, IUpgradeMessageLogger logger)
        {
            // This lookup runs before the $type check, so both loader kinds must carry
            // DataSourceReference.ResourceId. Guid.Parse throws a FormatException if the id is not
            // a GUID.
            var dataSourceId = json.ValueAs<JsonObject>("DataSourceReference").ValueAs<string>("ResourceId");
            var dataSourceType = GetDataSourceType(dataSourceId);

            // The two loader kinds keep their summary under different property names: Table for
            // the table loader and plain Schema for the query loader. A null summary is left
            // untouched, because the loader upgrader returns at once on null.
            if (json.ValueAs<string>("$type") == "ObmeDor.SerializationModel.SFromDataSourceTableLoader, ObmeDor.SerializationModel")
            {
                var data = json.ValueAs<JsonObject>("LastSourceTableSchemaSettingSummary");
                _dataSourceLoaderUpgrader.Upgrade(data, dataSourceType);
                return;
            }

            if (json.ValueAs<string>("$type") == "ObmeDor.SerializationModel.SFromDataSourceQueryLoader, ObmeDor.SerializationModel")
            {
                var data = json.ValueAs<JsonObject>("LastSourceSchemaSettingSummary");
                _dataSourceLoaderUpgrader.Upgrade(data, dataSourceType);
                return;
            }

            // Reached only for a $type other than the two names that CanUpgrade accepts.
            throw new ArgumentException();
        }

        public bool CanUpgrade(string qualifiedClassName)
        {
            return qualifiedClassName == "ObmeDor.SerializationModel.SFromDataSourceTableLoader, ObmeDor.SerializationModel" || qualifiedClassName == "ObmeDor.SerializationModel.SFromDataSourceQueryLoader, ObmeDor.SerializationModel";
        }

        public void Downgrade(JsonObject json, IUpgradeMessageLogger logger)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Walks Properties/ExtendedProperties/DataSourceResourceProperties/DataSourceType with
        /// null-conditional steps. A missing resource or element yields null, and the loader
        /// upgrader maps null to the empty-settings default.
        /// </summary>
        private string GetDataSourceType(string dataSourceResourceId)
        {
            var dataSourceXml = _resourceXmlProvider.GetResourceXml(Guid.Parse(dataSourceResourceId), true);
            return dataSourceXml?.GetElement("Properties")?.GetElement("ExtendedProperties")?.GetElement("DataSourceResourceProperties")?.GetElement("DataSourceType")?.Value;
        }
        #endregion
    }
}
