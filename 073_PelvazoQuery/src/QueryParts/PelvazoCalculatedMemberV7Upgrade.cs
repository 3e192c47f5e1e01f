/*
 * Moves a serialized calculated member from format version 6 to 7 and back, converting between an
 * MDX "Format" string element and a serialized NumberFormat element on the same resource XML.
 */
using System;
using System.Collections.Generic;
using System.Xml.Linq;
using System.Xml.Schema;
using System.Xml.Serialization;
using GarmeFen.Core.Persistence;
using GarmeFen.Core.Resources;
using Pelvazo.Olap;
using Pelvazo.Serialization;
using Pelvazo.Text;

namespace Pelvazo.Query.QueryParts
{
    /// <summary>
    /// Convert normalized PelvazoCalculatedMember Solutions from v6 > 7
    /// </summary>
    /// <remarks>
    /// In V7 the "Format" element, an MDX format string, is replaced by a serialized <see cref="NumberFormat"/> element.
    /// </remarks>
    public class PelvazoCalculatedMemberV7Upgrade : ResourceUpgrade
    {
        public override Version FromVersion => new Version(6, 0);

        public override Version ToVersion => new Version(7, 0);

        public override ResourceUpgradeResult Upgrade(XElement resourceXml, IUpgradeMessageLogger logger, IResourceXmlProvider resourceXmlProvider)
        {
            XElement calcMemberFormatElement = resourceXml.Element("Format");
            var format = calcMemberFormatElement?.Value;
            // A missing Format element and an empty one are handled the same way: both give
            // NumberFormat.Cube. Any other text is parsed as an MDX format string.
            var number = format.IsNullOrEmpty() ? NumberFormat.Cube : MdxFormatString.ToNumberFormat(format);
            resourceXml.Add(number.Serialize(new XmlSerializerNamespaces(), "NumberFormat"));
            calcMemberFormatElement?.Remove();
            return new ResourceUpgradeResult(resourceXml);
        }

        public override ResourceUpgradeResult Downgrade(XElement resourceXml, ExportVersion exportVersion, IUpgradeMessageLogger logger)
        {
            var numberFormatElement = resourceXml.Element("NumberFormat");
            var numberFormat = numberFormatElement?.Deserialize<NumberFormat>();
            // When there is no NumberFormat element, numberFormat is null. A null conversion
            // result falls back to an empty string, so the added Format element always has a
            // value, possibly empty.
            var format = numberFormat.ToMdxFormatString() ?? string.Empty;
            resourceXml.Add(new XElement("Format") { Value = format });
            return new ResourceUpgradeResult(resourceXml);
        }
    }
}
