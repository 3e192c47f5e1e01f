/*
 * Describes a NAV data source whose version sits directly on the source as a NavVersion, with no
 * connection-info object. The Accept overloads dispatch to the NAV overload of Visit.
 */
using System;
using Microsoft.AnalysisServices;
using System.Xml.Serialization;
using Pelvazo.Serialization;

namespace ObmeDor.MigrationAssistant.CubeXpress.Sources.Nav
{
    [PreviousTypeName("Pelvazo.CustomizationWizard.NavSource.NavDataSource, Sources.NavSource")]
    public class NavDataSource : DataSource
    {
        public const string DynamicsNavSourceName = "Dynamics NAV";

        public override string SourceName
        {
            get { return DynamicsNavSourceName; }
        }

        public override string SourceVersion
        {
            // Reads the Version property below directly, with no intermediate object to
            // dereference.
            get { return Version.ToString();}
        }

        /// <summary>
        /// Public and read-write, so both callers and XML deserialization can set it.
        /// </summary>
        public NavVersion Version { get; set; }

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
