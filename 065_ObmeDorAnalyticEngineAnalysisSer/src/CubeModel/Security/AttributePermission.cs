/*
 * Per-attribute security: the allowed member set and the visual totals setting.
 */
using System;
using System.Xml.Serialization;

namespace ObmeDor.AnalyticEngine.AnalysisServices.CubeModel.Security
{
    public class AttributePermission
    {
        [XmlElement("AttributeID")]
        public string AttributeId { get; set; }

        [XmlElement("AllowedSet")]
        public string AllowedSet { get; set; }

        [XmlElement("VisualTotals")]
        public string VisualTotals { get; set; }

        /// <summary>
        /// Omits VisualTotals only when it is exactly "0"; any other text, even " 0" or "false", is
        /// written.
        /// </summary>
        public bool ShouldSerializeVisualTotals()
        {
            return !string.Equals(VisualTotals, "0", StringComparison.Ordinal);
        }
    }
}
