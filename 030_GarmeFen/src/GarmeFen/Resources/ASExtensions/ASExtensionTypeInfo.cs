/*
 * Describes the ASExtension resource type to the resource system: schema version 3.0 with upgrades
 * accepted from 1.0, a localized type name, licensed reporting configuration permissions, and
 * visibility tied to the CubeExtensionEditing switch. It also holds a step that rewrites older
 * resource XML in place, and a serializable record type for assembly entries.
 */
using System;
using System.Xml.Linq;
using System.Xml.Serialization;
using GarmeFen.Core;
using GarmeFen.Core.Resources;
using GarmeFen.Resources.DataSources;
using GarmeFen.Resources.ReportingServicesReports;
using Pelvazo.Serialization;
using Pelvazo.JsonSerialization;
using GarmeFen.Core.Localization;
using GarmeFen.Core.Resources.DataSources;

namespace GarmeFen.Resources.ASExtensions
{
    public class ASExtensionTypeInfo : ResourceTypeInfo
    {
        public override Version CurrentSchemaVersion
        {
            get { return new Version(3, 0); }
        }

        public override Version MinimumUpgradableSchemaVersion
        {
            get { return new Version(1, 0); }
        }

        public override string LocalizedName
        {
            get { return ResourceText.TypeName_ASExtension; }
        }

        public override PermissionRequirements PermissionRequirements
        {
            get { return new LicensedReportingConfigurationPermissionRequirements(); }
        }

        public override bool IsVisible
        {
            get { return ResourceSwitch.CubeExtensionEditing.Enabled; }
        }

        /// <summary>
        /// Rewrites an OlapDataSource child that points at a data source resource by Guid into an
        /// inline SerializedServerConnection element built from that data source's server
        /// connection. The XML is left unchanged when the child or its Id attribute is missing,
        /// when the Id does not parse as a Guid, or when the referenced resource does not exist.
        /// </summary>
        private static void UpgradeToV2(XElement resourceXml)
        {
            var olapDataSourceRef = resourceXml.Element("OlapDataSource");
            if (olapDataSourceRef != null)
            {
                var idAtt = olapDataSourceRef.Attribute("Id");
                Guid id;
                if (idAtt != null && Guid.TryParse(idAtt.Value, out id))
                {
                    var dataSourceReference = new ResourceReference<OlapDataSource>(id);
                    if (dataSourceReference.ResourceExists)
                    {
                        // The cast throws InvalidCastException if the data source returns any
                        // other connection info type, which stops the upgrade.
                        var serverConnection = (OlapServerConnectionInfo)dataSourceReference.ResourceForRead.CreateServerConnectionInfo();
                        var xml = SerializableUnknownType.Serializable(serverConnection).Serialize(new XmlSerializerNamespaces());
                        xml.Name = "SerializedServerConnection";
                        // ReplaceWith puts the new element at the old element's position under the
                        // same parent.
                        olapDataSourceRef.ReplaceWith(xml);
                    }
                }
            }
        }
    }

    [Serializable]
    public class AssemblyInfo
    {
        public string Name { get; set; }

        public string Data { get; set; }
            
        public bool Main { get; set; }
        public string Version { get; set; }
    }
}
