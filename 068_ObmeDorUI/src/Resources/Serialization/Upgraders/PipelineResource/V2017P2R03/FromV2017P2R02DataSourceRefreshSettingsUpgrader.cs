/*
 * Upgrades a pipeline resource from V2017P2R02 to V2017P2R03 by rewriting the JSON stored in its
 * JsonString element. The text is deserialized, and a
 * FromV2017P2R02DataSourceRefreshSettingsJsonUpgrader is run over it through
 * RecursiveJsonObjectUpgrader. The result is then serialized back into the same element.
 * Data-source resources at V2017P2R01 are declared as prerequisites, since the transform reads
 * their XML to learn each data source's type.
 */
using System;
using System.Collections.Generic;
using System.Xml.Linq;
using GarmeFen.Core.Persistence;
using GarmeFen.Core.Resources;
using ObmeDor.UI.Resources.TypeInfo;
using Pelvazo.Text.Xml;

namespace ObmeDor.UI.Resources.Serialization.Upgraders.PipelineResource.V2017P2R03
{
    public class FromV2017P2R02DataSourceRefreshSettingsUpgrader : ResourceUpgrade
    {
        #region Private declarations

        private readonly IJsonObjectSerializer _jsonObjectSerializer;

        #endregion

        #region Constructor

        public FromV2017P2R02DataSourceRefreshSettingsUpgrader(IJsonObjectSerializer jsonObjectSerializer)
        {
            _jsonObjectSerializer = jsonObjectSerializer;
        }

        #endregion

        #region ResourceUpgrade overrides

        public override IEnumerable<VersionSpecificResource> Prerequisites
        {
            get
            {
                return new[]
                {
                    new VersionSpecificResource("DataSourceResource", DataSourceResourceVersion.V2017P2R01),
                    new VersionSpecificResource("PublishedDataSourceResource", DataSourceResourceVersion.V2017P2R01)
                };
            }
        }

        public override ResourceUpgradeResult Upgrade(XElement resourceXml, IUpgradeMessageLogger logger, IResourceXmlProvider resourceXmlProvider)
        {
            var result = new ResourceUpgradeResult(resourceXml);
            var jsonStringXml = resourceXml.Element("JsonString");
            // With no JsonString element there is nothing to rewrite, and the XML is returned as
            // it came.
            if (jsonStringXml == null)
            {
                return result;
            }

            var jsonObject = _jsonObjectSerializer.Deserialize(jsonStringXml.Value);

            // A fresh transform is built on every call because it needs this call's
            // resourceXmlProvider; the loader upgrader it uses is stateless and is created
            // directly.
            var trans = new FromV2017P2R02DataSourceRefreshSettingsJsonUpgrader(resourceXmlProvider, new FromV2017P2R02SFromDataSourceLoaderUpgrader());
            new RecursiveJsonObjectUpgrader(trans).Upgrade(jsonObject, logger);

            // Writes back into the element obtained above, so resourceXml itself is modified
            // before it is wrapped in the result.
            jsonStringXml.SetValue(_jsonObjectSerializer.Serialize(jsonObject));

            return new ResourceUpgradeResult(resourceXml);
        }

        public override ResourceUpgradeResult Downgrade(XElement resourceXml, ExportVersion exportVersion, IUpgradeMessageLogger logger)
        {
            throw new NotImplementedException();
        }

        #endregion

        #region Public properties

        public override Version FromVersion
        {
            get { return PipelineResourceVersion.V2017P2R02; }
        }

        public override Version ToVersion
        {
            get { return PipelineResourceVersion.V2017P2R03; }
        }

        #endregion
    }
}
