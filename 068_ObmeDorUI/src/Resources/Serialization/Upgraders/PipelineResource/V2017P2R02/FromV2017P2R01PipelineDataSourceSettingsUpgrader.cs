/*
 * Rewrites the JSON text that a pipeline resource stores in its JsonString element when moving
 * from V2017P2R01 to V2017P2R02. Upgrade deserializes that text, runs an injected
 * data-source-settings upgrader over the object through RecursiveJsonObjectUpgrader, and writes
 * the serialized result back into the same element. The injected upgrader needs an
 * IResourceXmlProvider, which arrives only with each Upgrade call. The nested wrapper therefore
 * pairs the two per call and exposes them as the IJObjectUpgradeTransform that
 * RecursiveJsonObjectUpgrader takes.
 */
using System;
using System.Collections.Generic;
using System.Xml.Linq;
using GarmeFen.Core.Persistence;
using GarmeFen.Core.Resources;
using ObmeDor.UI.Resources.TypeInfo;

namespace ObmeDor.UI.Resources.Serialization.Upgraders.PipelineResource.V2017P2R02
{
    public class FromV2017P2R01PipelineDataSourceSettingsUpgrader : ResourceUpgrade
    {
        #region Private declarations

        private readonly IJsonObjectSerializer _jsonObjectSerializer;
        /// <summary>
        /// Injected once and shared by every Upgrade call; each call wraps it together with that
        /// call's resourceXmlProvider.
        /// </summary>
        private readonly IFromV2017P2R01SFromDataSourceLoaderDataSourceSettingsUpgrader _upgrader;

        /// <summary>
        /// Adapts the injected upgrader, whose Upgrade takes a JsonObject and a resource XML
        /// provider, to the transform interface, whose Upgrade takes a JsonObject and a logger. The
        /// provider is captured at construction, so one wrapper is valid only for the Upgrade call
        /// that built it.
        /// </summary>
        private class UpgraderWrapper : IJObjectUpgradeTransform
        {
            private readonly IFromV2017P2R01SFromDataSourceLoaderDataSourceSettingsUpgrader _upgrader;
            private readonly IResourceXmlProvider _resourceXmlProvider;


            public UpgraderWrapper(IFromV2017P2R01SFromDataSourceLoaderDataSourceSettingsUpgrader upgrader, IResourceXmlProvider resourceXmlProvider)
            {
                _upgrader = upgrader;
                _resourceXmlProvider = resourceXmlProvider;
            }

            /// <summary>
            /// The logger is accepted to satisfy the interface, but it is not forwarded; the
            /// captured provider is passed instead.
            /// </summary>
            public void Upgrade(Pelvazo.Serialization.JsonObject json, IUpgradeMessageLogger logger)
            {
                _upgrader.Upgrade(json, _resourceXmlProvider);
            }

            /// <summary>
            /// The decision of which qualified class names are handled is delegated entirely to the
            /// wrapped upgrader.
            /// </summary>
            public bool CanUpgrade(string qualifiedClassName)
            {
                return _upgrader.CanUpgrade(qualifiedClassName);
            }

            public void Downgrade(Pelvazo.Serialization.JsonObject json, IUpgradeMessageLogger logger)
            {
                throw new NotImplementedException();
            }
        }

        #endregion

        #region Constructor

        public FromV2017P2R01PipelineDataSourceSettingsUpgrader(IJsonObjectSerializer jsonObjectSerializer, IFromV2017P2R01SFromDataSourceLoaderDataSourceSettingsUpgrader upgrader)
        {
            _jsonObjectSerializer = jsonObjectSerializer;
            _upgrader = upgrader;
        }

        #endregion

        #region ResourceUpgrade overrides

        /// <summary>
        /// Declares that DataSourceResource and PublishedDataSourceResource at V2017P1R11 are
        /// required by this upgrade; the wrapped upgrader receives the provider through which
        /// data-source XML can be fetched.
        /// </summary>
        public override IEnumerable<VersionSpecificResource> Prerequisites
        {
            get
            {
                return new[]
                {
                    new VersionSpecificResource("DataSourceResource", DataSourceResourceVersion.V2017P1R11),
                    new VersionSpecificResource("PublishedDataSourceResource", DataSourceResourceVersion.V2017P1R11)
                };
            }
        }

        public override ResourceUpgradeResult Upgrade(XElement resourceXml, IUpgradeMessageLogger logger, IResourceXmlProvider resourceXmlProvider)
        {
            var result = new ResourceUpgradeResult(resourceXml);
            var jsonStringXml = resourceXml.Element("JsonString");
            // A resource without a JsonString element is returned unchanged.
            if (jsonStringXml == null)
            {
                return result;
            }

            var jsonObject = _jsonObjectSerializer.Deserialize(jsonStringXml.Value);

            // The wrapper is built here rather than in the constructor because resourceXmlProvider
            // is a per-call argument.
            new RecursiveJsonObjectUpgrader(new UpgraderWrapper(_upgrader, resourceXmlProvider)).Upgrade(jsonObject, logger);

            // The upgraded object is serialized back into the same element, so the caller's
            // resourceXml is modified in place and is also what the result wraps.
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
            get { return PipelineResourceVersion.V2017P2R01; }
        }

        public override Version ToVersion
        {
            get { return PipelineResourceVersion.V2017P2R02; }
        }

        #endregion
    }
}
