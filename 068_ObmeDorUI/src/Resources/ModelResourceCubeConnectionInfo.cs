/*
 * Describes a cube connection that takes its server, database and cube from a model resource held
 * by a read reference. The server connection is built on demand from the model's model server
 * reference. Names come from the model's database name when the model can be read, and stored
 * fallback values are used otherwise. Validity checks, comparison strings and hidden-object copies
 * are all derived from these values, while binary serialization keeps only the model resource id.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using Pelvazo.Attributes;
using GarmeFen.Core;
using GarmeFen.Core.Localization;
using GarmeFen.Core.Resources;
using GarmeFen.Core.Resources.DataSources;
using GarmeFen.Core.Security;
using Pelvazo.Collections;
using Pelvazo.Exceptions;
using ObmeDor.UI.ModelServers;
using Pelvazo.Primitives;
using Pelvazo.Query;
using Pelvazo.Query.CubeModel;
using Pelvazo.Query.Connections;
using Pelvazo.Text;
using System.Runtime.Serialization;
using Pelvazo.Serialization;

namespace ObmeDor.UI.Resources
{
    [Serializable]
    public class ModelResourceCubeConnectionInfo : IInheritedCubeConnectionInfo, ISerializable
    {
        private ResourceReference<ModelResource> _modelReference;

        public ResourceReference<ModelResource> ModelReference
        {
            get => _modelReference;
            [ForXmlSerializationOnly] set => _modelReference = value;
        }

        [ForXmlSerializationOnly]
        public ModelResourceCubeConnectionInfo()
        {
        }

        public ModelResourceCubeConnectionInfo(ModelResource modelServerResource)
        {
            ModelReference = new ResourceReference<ModelResource>(modelServerResource, ResourceReferenceType.ForRead);
        }

        [XmlIgnore]
        public IServerConnectionInfo ServerConnectionInfo
        {
            get
            {
                // Falls back to the Null connection info when the model cannot be read or its
                // model server reference is missing or not usable.
                var referenceModelServer = ModelResource?.ModelServerResourceReference;
                if (referenceModelServer?.IsUsable != true)
                    return GarmeFen.Core.Resources.DataSources.ServerConnectionInfo.Null;

                IServerConnectionInfo connectionInfo = new MicrosoftModelServerConnectionInfo((MicrosoftModelServerResource)(object)referenceModelServer.ResourceForRead);
                return connectionInfo;
            }
            // Assignments are discarded; the value is always derived from the referenced model.
            set { }
        }

        private ModelResource ModelResource => ModelReference.ResourceForRead;

        public string Server => ServerConnectionInfo.Server;

        public string DatabaseName
        {
            get
            {
                var database = ModelResource?.Data.Name.Database;
                // When the model can be read, its database name wins; otherwise the value last
                // assigned is used, or an empty string if none was.
                return database is null ? _databaseName ?? string.Empty : (string)(TypedString)database;
            }
            set => _databaseName = value;
        }

        /// <summary>
        /// Valid only if the model reference is usable, the derived server connection is valid, and
        /// the cube name is non-empty.
        /// </summary>
        public bool IsValid => ModelReference.IsUsable && ServerConnectionInfo.IsValid && CubeName.IsNotEmpty();
        public string DatabaseComparisonString => "Database=" + DatabaseName + ";Server=(" + ServerConnectionInfo.ComparisonString + ")";
        public StorageEngine StorageEngine => ServerConnectionInfo.StorageEngine;

        public string RoleOverride => null;

        public bool DisableAnnotationSecurity => !ServerConnectionInfo.RunQueryAsCurrentUser;

        /// <summary>
        /// Checks run in this order: existence, usability, server validity, cube name. The first
        /// condition that fails decides which exception is thrown.
        /// </summary>
        public void EnsureValid()
        {
            if (!ModelReference.ResourceExists)
                throw new LocalizedException("Model resource not found", CoreConnectionText.Connection_NoDataSource);

            if (!ModelReference.IsUsable)
                throw new SecurityException("Model inaccessible", CoreConnectionText.Connection_DataSourceInaccessible);

            ServerConnectionInfo.EnsureValid();

            if (CubeName.IsNullOrEmpty())
                throw new LocalizedException("No cube name specified", CoreConnectionText.Connection_NoCube);
        }

        public IDatabaseConnectionInfo ShallowCopy()
        {
            // The copy gets a fresh read reference to the same model and the raw hidden-objects
            // flag; assigned database and cube names are not carried over.
            return new ModelResourceCubeConnectionInfo((ModelResource)ModelReference) { ReturnHiddenObjects = _returnHiddenObjects };
        }

        [XmlIgnore]
        public bool ReturnHiddenObjects
        {
            // The OptimizedCubeDefLoading switch forces this to true regardless of the stored
            // flag.
            get => _returnHiddenObjects || CoreSwitch.OptimizedCubeDefLoading.Enabled;
            set => _returnHiddenObjects = value;
        }

        public ICubeConnectionInfo WithHiddenObjects()
        {
            // If hidden objects are already returned, the same instance serves; otherwise a copy
            // gets the flag and this instance stays unchanged.
            if (ReturnHiddenObjects)
                return this;

            var c = (ModelResourceCubeConnectionInfo)ShallowCopy();
            c.ReturnHiddenObjects = true;
            return c;
        }

        public string CubeName
        {
            get
            {
                var database = ModelResource?.Data.Name.Database;
                return database is null ? _cubeName ?? string.Empty : (string)(TypedString)database;
            }
            set => _cubeName = value;
        }

        /// <summary>
        /// For a model whose database name is Sales, this gives Cube=Sales;Database=Sales;Server=(
        /// followed by the server comparison string and a closing parenthesis.
        /// </summary>
        public string QueryComparisonString => "Cube=" + CubeName + ";" + DatabaseComparisonString;

        public string ViewComparisonString => "CubeConfig=default;" + QueryComparisonString;

        public LocalizableCubeString CubeCaption { get; set; }
        public string DatabaseCaption { get; set; }

        public IEnumerable<IResourceReference> GetResourceReferences()
        {
            return ModelReference.ToEnumerable();
        }

        #region serializer support

        private string _databaseName;
        private bool _returnHiddenObjects;
        private string _cubeName;

        /// <summary>
        /// Rebuilds only the model reference from the stored id, with no name; database name, cube
        /// name and the hidden-objects flag start unset.
        /// </summary>
        protected ModelResourceCubeConnectionInfo(SerializationInfo info, StreamingContext context)
        {
            var resourceId = (Guid)info.GetValue("ResourceId", typeof(Guid));
            ModelReference = new ResourceReference<ModelResource>(resourceId, (LocalizableString)null);
        }

        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            info.AddValue("ResourceId", ModelReference.Id, typeof(Guid));
        }

        #endregion
    }
}
