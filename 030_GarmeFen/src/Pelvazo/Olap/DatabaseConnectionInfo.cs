/*
 * Describes a serializable connection to one database on a server. The server connection is stored
 * in a serializable optional wrapper, and the public property maps that wrapper to and from the
 * null server connection. Validity, the comparison string, the storage engine and whether
 * annotation security applies are all derived from the server connection and the database name.
 */
using System;
using System.Xml.Serialization;
using Pelvazo.Attributes;
using GarmeFen.Core.Resources.DataSources;
using Pelvazo.Exceptions;
using Pelvazo.Serialization;
using Pelvazo.Text;
using static GarmeFen.Core.Resources.DataSources.CoreConnectionText;
using zec = GarmeFen.Core.Resources.DataSources.ServerConnectionInfo;

namespace Pelvazo.Olap
{
    [Serializable]
    public class DatabaseConnectionInfo : IDatabaseConnectionInfo
    {
        private SerializableUnknownTypeOptional<IServerConnectionInfo> _serializableServerConnectionInfo;

        [XmlIgnore]
        public virtual IServerConnectionInfo ServerConnectionInfo
        {
            [NotNull]
            get => _serializableServerConnectionInfo != null && _serializableServerConnectionInfo.HasValue
                ? _serializableServerConnectionInfo.Value
                : zec.Null;
            set => _serializableServerConnectionInfo = zec.IsNull(value) ? null : new SerializableUnknownTypeOptional<IServerConnectionInfo>(value);
        }

        public SerializableUnknownTypeOptional<IServerConnectionInfo> SerializableServerConnectionInfo
        {
            [ForXmlSerializationOnly]
            get => _serializableServerConnectionInfo;
            [ForXmlSerializationOnly]
            set => _serializableServerConnectionInfo = value;
        }

        public string Server => ServerConnectionInfo.Server;

        public virtual string DatabaseName { get; set; }

        [ForXmlSerializationOnly]
        public DatabaseConnectionInfo()
        {
        }

        public DatabaseConnectionInfo(IServerConnectionInfo serverConnectionInfo, string database)
        {
            // The setter maps the null connection object to an empty wrapper, but the constructor
            // rejects a plain null reference outright.
            ServerConnectionInfo = serverConnectionInfo ?? throw new ArgumentNullException(nameof(serverConnectionInfo));
            DatabaseName = database;
        }

        public virtual bool IsValid => ServerConnectionInfo.IsValid && DatabaseName.IsNotEmpty();

        /// <summary>
        /// Example: database Sales with hidden objects off gives Database=Sales;Server=(server
        /// comparison string);ReturnHiddenObjects=False, so connections that differ only in that
        /// flag compare unequal.
        /// </summary>
        public string DatabaseComparisonString => $"Database={DatabaseName};Server=({ServerConnectionInfo.ComparisonString});ReturnHiddenObjects={ReturnHiddenObjects}";

        public StorageEngine StorageEngine => ServerConnectionInfo.StorageEngine;

        public string RoleOverride => null;

        /// <summary>
        /// Annotation security is skipped whenever queries do not run as the current user.
        /// </summary>
        public bool DisableAnnotationSecurity => !ServerConnectionInfo.RunQueryAsCurrentUser;

        [XmlIgnore]
        public virtual bool ReturnHiddenObjects { get; set; }

        public virtual void EnsureValid()
        {
            ServerConnectionInfo.EnsureValid();
            if (DatabaseName.IsNullOrEmpty())
                throw new LocalizedException("No database name specified", Connection_NoDatabase);
        }

        public virtual IDatabaseConnectionInfo ShallowCopy() => new DatabaseConnectionInfo
                                                                {
                                                                    DatabaseName = DatabaseName,
                                                                    ServerConnectionInfo = ServerConnectionInfo,
                                                                    ReturnHiddenObjects = ReturnHiddenObjects
                                                                };
    }
}
