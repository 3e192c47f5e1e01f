using System.ComponentModel;
using System.Xml.Serialization;

namespace ObmeDor.MigrationAssistant.CubeXpress.Sources
{
    public class DatabaseConnectionInfo
    {
        private string _serverName = string.Empty;

        private string _databaseName = string.Empty;

        /// <summary>
        /// Matches the field's start value, so Service authentication is left out of the XML.
        /// </summary>
        private const DatabaseAuthentication DefaultAuthentication = DatabaseAuthentication.Service;

        private DatabaseAuthentication _authentication = DatabaseAuthentication.Service;

        /// <summary>
        /// This is the original RDBMS server name that would be used to connect. The client may use any alias that refers to this server, so
        /// in cases where one needs to compare servers, the server property RealServerName should be used. The ServerPropertyServerName can 
        /// be null. This is the server name reported by the RDBMS driver when the sample rows query was executed. The driver may not report all
        /// of the server names if there are more of them.
        /// </summary>
        [XmlIgnore]
        public string RealServerName
        {
            get
            {
                // Prefers the name the server reported about itself, so aliases of the same server
                // compare equal, and falls back to the configured name.
                return ServerPropertyServerName ?? ServerName;
            }
        }

        [XmlAttribute]
        public string ServerPropertyServerName
        {
            get;
            set;
        }

        [XmlAttribute]
        public string ServerName
        {
            get { return _serverName; }
            set { _serverName = value; }
        }

        [XmlAttribute]
        public string DatabaseName
        {
            get { return _databaseName; }
            set { _databaseName = value; }
        }

        [DefaultValue(DefaultAuthentication)]
        [XmlAttribute]
        public DatabaseAuthentication Authentication
        {
            get { return _authentication; }
            set { _authentication = value; }
        }
    }
}
