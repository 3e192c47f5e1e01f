/*
 * Asks an Analysis Services server when a cube last changed, using an XMLA Discover request for
 * the cubes schema rowset. The request is built from a template with the database and cube names
 * escaped, then sent through the AMO server. The response rows are searched for the cube's row.
 * That row's last schema and last data update times are parsed, and the later of the two is
 * returned.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Security;
using System.Xml.Linq;
using Microsoft.AnalysisServices;
using Pelvazo.Serialization;
using Pelvazo.Text;
using Pelvazo.Text.Xml;

namespace Pelvazo.Olap.Amo
{
    public class CubeLastUpdatedTimeProvider
    {
        private const string CubeSourceTypeCube = "1";

        /// <summary>
        /// {0} takes the catalog name, which is the database name, and {1} takes the cube name.
        /// Both must be XML-escaped before they are inserted.
        /// </summary>
        private const string DiscoveryXmlaTemplate =
@"<Envelope xmlns=""http://schemas.xmlsoap.org/soap/envelope/"">
  <Body>
    <Discover xmlns=""urn:schemas-microsoft-com:xml-analysis"">
      <RequestType>MDSCHEMA_CUBES</RequestType>
      <Restrictions>
        <RestrictionList>
          <CUBE_NAME>{1}</CUBE_NAME>
          <CUBE_SOURCE>1</CUBE_SOURCE>
        </RestrictionList>
      </Restrictions>
      <Properties>
        <PropertyList>
          <Catalog>{0}</Catalog>
        </PropertyList>
      </Properties>
    </Discover>
  </Body>
</Envelope>";

        public DateTime FetchCubeLastUpdatedTime(Adomd.ASServer pelvazoServer, string cubeName)
        {
            // SecurityElement.Escape turns characters such as < and & into entities, so names
            // containing them still produce valid XML.
            string content = DiscoveryXmlaTemplate.FormatWith(SecurityElement.Escape(pelvazoServer.AmoDatabase.Name), SecurityElement.Escape(cubeName));
            Microsoft.AnalysisServices.Server server = pelvazoServer.AmoServer;
            using (var strReader = new StringReader(content))
            using (var xReader = server.SendXmlaRequest(XmlaRequestType.Discover, strReader))
            {
                var xmlDocument = XDocument.Load(xReader);

                XNamespace s = "http://schemas.xmlsoap.org/soap/envelope/";
                XNamespace ns1 = "urn:schemas-microsoft-com:xml-analysis";
                XNamespace ns2 = "urn:schemas-microsoft-com:xml-analysis:rowset";

                // Walks Body, DiscoverResponse, return and root in their namespaces, then takes
                // the first row whose source and exact name match.
                XElement element = xmlDocument.Root.Element(s + "Body", ns1 + "DiscoverResponse", ns1 + "return", ns2 + "root")
                                              .GetElements("row").FirstOrDefault(r => IsRowForCubeOrPerspective(r, cubeName));

                if (element == null)
                {
                    // A missing row yields DateTime.MinValue rather than an exception.
                    return DateTime.MinValue;
                }

                return GetUpdatedDateTime(element);
            }
        }

        private static bool IsRowForCubeOrPerspective(XElement rowElement, string cubeName)
        {
            // The == comparison is exact and case-sensitive. A row without either element compares
            // null and is rejected.
            return rowElement.GetElement("CUBE_SOURCE")?.Value == CubeSourceTypeCube
                && rowElement.GetElement("CUBE_NAME")?.Value == cubeName;
        }

        private static DateTime GetUpdatedDateTime(XElement cubeProperties)
        {
            DateTime lastDataUpdated = GetDateTimeFromCubePropertyElement(cubeProperties.GetElement("LAST_DATA_UPDATE"));
            DateTime lastSchemaUpdate = GetDateTimeFromCubePropertyElement(cubeProperties.GetElement("LAST_SCHEMA_UPDATE"));

            // For example, a missing schema value parses to MinValue, so the data time wins. If
            // both are missing, the result is MinValue.
            return new[] { lastSchemaUpdate, lastDataUpdated }.Max();
        }

        private static DateTime GetDateTimeFromCubePropertyElement(XElement dateElement)
        {
            // A null element passes null to TryParse, which then fails. Text without an offset is
            // read as UTC.
            if (!DateTime.TryParse(dateElement?.Value, CultureInfo.InvariantCulture, DateTimeStyles.AssumeUniversal, out DateTime lastUpdated))
            {
                return DateTime.MinValue;
            }

            return lastUpdated;
        }
    }
}
