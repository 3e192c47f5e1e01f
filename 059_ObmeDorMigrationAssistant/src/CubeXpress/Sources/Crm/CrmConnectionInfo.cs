/*
 * Wraps the CRM service connection settings, which are serialized as a CrmServiceConnectionInfo
 * element.
 */
using System.Xml.Serialization;

namespace ObmeDor.MigrationAssistant.CubeXpress.Sources.Crm
{
    public class CrmConnectionInfo
    {
        [XmlElement("CrmServiceConnectionInfo")]
        public CrmServiceConnectionInfo ServiceConnectionInfo 
        {
            get 
            {
                return _serviceConnectionInfo; 
            }
            set
            {
                _serviceConnectionInfo = value;
            }
        }

        /// <summary>
        /// Starts as a new instance, but the property setter stores null as given.
        /// </summary>
        CrmServiceConnectionInfo _serviceConnectionInfo = new CrmServiceConnectionInfo();
    }
}
