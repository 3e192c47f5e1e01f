/*
 * Describes an AX data source with a fixed source name and a version read from its connection
 * info. Each Accept overload hands the source to the visitor overload that takes AxDataSource.
 */
using System;
using Microsoft.AnalysisServices;
using System.Xml.Serialization;
using Pelvazo.Serialization;

namespace ObmeDor.MigrationAssistant.CubeXpress.Sources.Ax
{
    [PreviousTypeName("Pelvazo.CustomizationWizard.AxSource.AxDataSource, Sources.AxSource")]
    public class AxDataSource : DataSource
    {
        public const string DynamicsAxSourceName = "Dynamics AX";

        public override string SourceName
        {
            get { return DynamicsAxSourceName; }
        }

        public override string SourceVersion
        {
            // AxConnectionInfo is never null at this point, because the field initializer and the
            // setter both supply a new instance.
            get { return AxConnectionInfo.Version.ToString(); }
        }

        public AxConnectionInfo AxConnectionInfo
        {
            get
            {
                return _axConnectionInfo;
            }
            set
            {
                // Replacing null here keeps the dereference in SourceVersion from failing after a
                // deserializer or caller assigns null.
                _axConnectionInfo = value ?? new AxConnectionInfo();
            }
        }

        private AxConnectionInfo _axConnectionInfo = new AxConnectionInfo();

        /// <summary>
        /// Double dispatch: passing this picks the visitor's overload for AxDataSource at compile
        /// time.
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
