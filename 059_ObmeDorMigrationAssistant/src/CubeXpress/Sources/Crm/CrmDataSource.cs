/*
 * Describes a CRM data source with a fixed source name and a version read two levels down from its
 * connection info. The Accept overloads dispatch to the visitor overloads that take CrmDataSource.
 */
using System.Xml.Serialization;
using Microsoft.AnalysisServices;
using Pelvazo.Serialization;

namespace ObmeDor.MigrationAssistant.CubeXpress.Sources.Crm
{
    [PreviousTypeName("Pelvazo.CustomizationWizard.CrmSource.CrmDataSource, Sources.CrmSource")]
    public class CrmDataSource : DataSource
    {
        public const string DynamicsCrmSourceName = "Dynamics CRM 4.x";

        public override string SourceName 
        {
            get { return DynamicsCrmSourceName; }
        }

        public override string SourceVersion
        {
            // Follows CrmConnectionInfo, then ServiceConnectionInfo, then EndpointVersion; this
            // class keeps only the first link non-null.
            get { return CrmConnectionInfo.ServiceConnectionInfo.EndpointVersion.ToString(); }
        }

        public CrmConnectionInfo CrmConnectionInfo 
        {
            get { return _crmConnectionInfo; } 
            set 
            { 
                // Null is replaced with a fresh instance, so the first dereference in
                // SourceVersion succeeds.
                _crmConnectionInfo = value ?? new CrmConnectionInfo();
            }
        }

        private CrmConnectionInfo _crmConnectionInfo = new CrmConnectionInfo();

        /// <summary>
        /// Passing this selects the visitor overload for CrmDataSource.
        /// </summary>
        public override void Accept(ICxDataSourceVisitor visitor)
        {
            visitor.Visit(this);
        }

        public override T Accept<T>(ICxDataSourceVisitor<T> visitor)
        {
            return visitor.Visit(this);
        }
    }
}
