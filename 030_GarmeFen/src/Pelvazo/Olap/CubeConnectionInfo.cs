using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Xml.Serialization;
using Pelvazo.Attributes;
using GarmeFen.Core;
using GarmeFen.Core.Resources;
using GarmeFen.Core.Resources.DataSources;
using GarmeFen.Resources.CubeConfiguration;
using Pelvazo.Collections;
using Pelvazo.Exceptions;
using Pelvazo.Query.CubeModel;
using Pelvazo.Query.Connections;
using Pelvazo.Serialization;
using Pelvazo.Text;
using static GarmeFen.Core.Resources.DataSources.CoreConnectionText;
using zec = GarmeFen.Core.Resources.DataSources.ServerConnectionInfo;

namespace Pelvazo.Olap
{
    [Serializable]
    [PreviousTypeName("Pelvazo.Olap.CubeConnectionInfo, Pelvazo")]
    [DebuggerDisplay("{CubeName}, {DatabaseName}, {ServerConnectionInfo}")]
    public class CubeConnectionInfo : DatabaseConnectionInfo, ICubeConnectionInfoWithConfiguration
    {
        private bool _returnHiddenObjects;

        /// <summary>
        /// The name of the cube (never the caption) to return data from
        /// </summary>
        public virtual string CubeName { get; set; }

        /// <summary>
        /// The caption of the cube (never the technical cube name) to return data from
        /// </summary>
        public LocalizableCubeString CubeCaption { get; set; }

        /// <summary>
        /// The caption of the database (never the technical database name) to return data from
        /// </summary>
        public string DatabaseCaption { get; set; }

        /// <summary>
        /// The Id of the <see cref="CubeConfiguration" /> to use for this cube connection.
        /// </summary>
        public ResourceReference<ConfiguredCube> ConfiguredCubeReference { get; set; }

        /// <summary>
        /// Falls back to NullConfiguredCube.Instance, so CubeConfiguration is never null even
        /// without a configured cube reference.
        /// </summary>
        public virtual IConfiguredCube CubeConfiguration => (IConfiguredCube) ConfiguredCubeReference?.ResourceForRead ?? NullConfiguredCube.Instance;

        public virtual void RefreshCubeConfiguration() => ConfiguredCubeReference?.RefreshFromPersistence();

        [ForXmlSerializationOnly]
        public CubeConnectionInfo()
        {
        }

        public CubeConnectionInfo(IServerConnectionInfo serverConnectionInfo, string database, string cubeName)
            : base(serverConnectionInfo, database)
        {
            CubeName = cubeName;
        }

        /// <summary>
        /// Warning: cube view variables are not created for this connection.
        /// Use CubeViewConnectionInfo if cube view variable support is needed.
        /// </summary>
        public CubeConnectionInfo(IServerConnectionInfo serverConnectionInfo, string database, ConfiguredCube cubeConfiguration)
            : this(serverConnectionInfo, database, cubeConfiguration.Connection.CubeName)
        {
            ConfiguredCubeReference = new ResourceReference<ConfiguredCube>(cubeConfiguration, ResourceReferenceType.Persisted);
            DatabaseCaption = cubeConfiguration.Connection.DatabaseCaption;
            CubeCaption = cubeConfiguration.Connection.CubeCaption;
        }

        public override bool IsValid => base.IsValid && CubeName.IsNotEmpty();

        public override void EnsureValid()
        {
            base.EnsureValid();

            if (CubeName.IsNullOrEmpty())
                throw new LocalizedException("No cube name specified", Connection_NoCube);
        }

        /// <summary>
        /// string representation of the connection info that can be used for comparison to other queries
        /// </summary>
        public string QueryComparisonString =>
            $"Cube={CubeName};{DatabaseComparisonString};{CubeConfiguration.DateDimensionKeyFormat}";

        /// <summary>
        /// With a configured cube, the configuration id alone identifies the view; without one,
        /// "default" is prefixed to the full query comparison string.
        /// </summary>
        public string ViewComparisonString =>
            ConfiguredCubeReference == null
                ? $"CubeConfig=default;{QueryComparisonString}"
                : $"CubeConfig={ConfiguredCubeReference.Id}";

        [XmlIgnore]
        public override bool ReturnHiddenObjects
        {
            // The global switch forces hidden objects on, whatever value was set.
            get => _returnHiddenObjects || CoreSwitch.OptimizedCubeDefLoading.Enabled;
            set => _returnHiddenObjects = value;
        }

        public ICubeConnectionInfo WithHiddenObjects()
        {
            // Returns this instance unchanged when hidden objects are already on, so callers must
            // not assume they received a copy.
            if (ReturnHiddenObjects)
                return this;

            var result = (CubeConnectionInfo)ShallowCopy();
            result.ReturnHiddenObjects = true;
            return result;
        }

        /// <summary>
        /// Copies only the name, database, server and hidden-objects flag; the captions and
        /// configuration reference are not carried over.
        /// </summary>
        public override IDatabaseConnectionInfo ShallowCopy() => new CubeConnectionInfo
        {
            CubeName = CubeName,
            DatabaseName = DatabaseName,
            ServerConnectionInfo = ServerConnectionInfo,
            ReturnHiddenObjects = _returnHiddenObjects
        };

        /// <summary>
        /// Yields the configuration reference, if any, plus any references the server connection
        /// exposes.
        /// </summary>
        public IEnumerable<IResourceReference> GetResourceReferences() =>
            ConfiguredCubeReference.Maybe().Concat(ServerConnectionInfo.ToEnumerable().OfType<IReferencesResources>().SelectMany(rr => rr.GetResourceReferences()));
    }
}
