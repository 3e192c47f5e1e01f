/*
 * Root of the database definition serialized to XML for Analysis Services, with collation,
 * language and wrapped arrays of dimensions, cubes, data sources, data source views, roles and
 * database permissions. Child types come from the Cubes, Dimensions, Dsv and Security namespaces,
 * so one serializer pass over a Database writes the whole tree. The prefixes in Namespaces are
 * declared on this element, so elements from later engine namespaces, such as CompatibilityLevel,
 * use those short prefixes.
 */
using System.Xml;
using System.Xml.Serialization;
using ObmeDor.AnalyticEngine.AnalysisServices.CubeModel.Cubes;
using ObmeDor.AnalyticEngine.AnalysisServices.CubeModel.Dimensions;
using ObmeDor.AnalyticEngine.AnalysisServices.CubeModel.Dsv;
using ObmeDor.AnalyticEngine.AnalysisServices.CubeModel.Security;
using Pelvazo.Text;

namespace ObmeDor.AnalyticEngine.AnalysisServices.CubeModel
{
    public class Database : NamedObject
    {
        [XmlElement("Collation")]
        public string Collation { get; set; }

        /// <summary>
        /// A null array is left out entirely, while an empty array still writes an empty Dimensions
        /// container; the other arrays here behave the same way.
        /// </summary>
        [XmlArray("Dimensions")]
        [XmlArrayItem("Dimension")]
        public Dimension[] Dimensions { get; set; }

        [XmlArray("Cubes")]
        [XmlArrayItem("Cube")]
        public Cube[] Cubes { get; set; }

        [XmlArray("DataSources")]
        [XmlArrayItem("DataSource")]
        public DataSource[] DataSources { get; set; }

        [XmlElement("DataSourceImpersonationInfo")]
        public DataSourceImpersonationInfo DataSourceImpersonationInfo { get; set; }

        [XmlArray("DataSourceViews")]
        [XmlArrayItem("DataSourceView")]
        public DataSourceView[] DataSourceViews { get; set; }

        [XmlArray("Roles")]
        [XmlArrayItem("Role")]
        public Role[] Roles { get; set; }

        /// <summary>
        /// The property name is singular though it holds every permission entry; the XML names come
        /// from the attributes, so renaming the property does not change the output.
        /// </summary>
        [XmlArray("DatabasePermissions")]
        [XmlArrayItem("DatabasePermission")]
        public DatabasePermission[] DatabasePermission { get; set; }

        /// <summary>
        /// Kept as text; starts from 1033 converted with ToStringSafe, so the element is written
        /// unless a caller sets it to null.
        /// </summary>
        [XmlElement("Language")]
        public string Language { get; set; } = 1033.ToStringSafe();

        /// <summary>
        /// This is a necessary workaround for .Net bug with setting XmlSerialzierNamespaces
        /// declaratively
        /// </summary>
        [XmlNamespaceDeclarations]
        public XmlSerializerNamespaces Namespaces { get; set; } = new XmlSerializerNamespaces(new[]
        {
            new XmlQualifiedName("xsd", "http://www.w3.org/2001/XMLSchema"),
            new XmlQualifiedName("xsi", "http://www.w3.org/2001/XMLSchema-instance"),
            new XmlQualifiedName("ddl2", "http://schemas.microsoft.com/analysisservices/2003/engine/2"),
            new XmlQualifiedName("ddl2_2", "http://schemas.microsoft.com/analysisservices/2003/engine/2/2"),
            new XmlQualifiedName("ddl100_100", "http://schemas.microsoft.com/analysisservices/2008/engine/100/100"),
            new XmlQualifiedName("ddl200", "http://schemas.microsoft.com/analysisservices/2010/engine/200"),
            new XmlQualifiedName("ddl200_200", "http://schemas.microsoft.com/analysisservices/2010/engine/200/200"),
            new XmlQualifiedName("ddl300", "http://schemas.microsoft.com/analysisservices/2011/engine/300"),
            new XmlQualifiedName("ddl300_300", "http://schemas.microsoft.com/analysisservices/2011/engine/300/300"),
            new XmlQualifiedName("ddl400", "http://schemas.microsoft.com/analysisservices/2012/engine/400"),
            new XmlQualifiedName("ddl400_400", "http://schemas.microsoft.com/analysisservices/2012/engine/400/400")
        });

        /// <summary>
        /// This uses XMLSerializer's "ShouldSerializeXXXX" to make sure that only
        /// the set element is serializer to xml, or else one gets extra tags like
        /// "int" with xsi:nill set to true which cannot be deserialized by the
        /// AS deserializer
        /// </summary>
        public bool ShouldSerializeCompatibilityLevel()
        {
            // Zero doubles as unset: a level of 0 is never written, so the server sees no
            // CompatibilityLevel element rather than one carrying 0.
            return CompatibilityLevel != default(int);
        }

        /// <summary>
        /// Lives in the 2010 engine/200 namespace, which the Namespaces list maps to the ddl200
        /// prefix, so it comes out as ddl200:CompatibilityLevel.
        /// </summary>
        [XmlElement(ElementName = "CompatibilityLevel", Namespace = "http://schemas.microsoft.com/analysisservices/2010/engine/200")]
        public int CompatibilityLevel { get; set; }
    }
}
