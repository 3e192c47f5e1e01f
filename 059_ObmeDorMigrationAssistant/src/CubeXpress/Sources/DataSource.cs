/*
 * Abstract base for a source system in the cube settings, holding companies, partitions, analysis
 * dimensions and connection details. Subclasses supply the source name and version and dispatch to
 * visitors. Each collection is a readonly list shown to code as an XmlIgnore IList and to XML as
 * an array property. The array getter copies the list, and the setter passes the array to Init on
 * that same list.
 */
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using Pelvazo.Collections;

namespace ObmeDor.MigrationAssistant.CubeXpress.Sources
{
    public abstract class DataSource
    {
        public abstract string SourceName { get; }
        public abstract string SourceVersion { get; }

        /// <summary>
        /// The two Accept overloads let a visitor act on the concrete source type, either without a
        /// result or returning a T.
        /// </summary>
        public abstract void Accept(ICxDataSourceVisitor visitor);
        public abstract T Accept<T>(ICxDataSourceVisitor<T> visitor);

        public DataSourceId Id { get; set; }

        readonly List<Company> _companies = new List<Company>();
        [XmlIgnore]
        public IList<Company> Companies
        {
            get
            {
                return _companies;
            }
        }

        public Company[] SerializableCompanies
        {
            // Returns a copy; changing the array does not change Companies.
            get { return _companies.ToArray(); }
            set { _companies.Init(value); }
        }

        readonly List<Partition> _partitions = new List<Partition>();
        [XmlIgnore]
        public IList<Partition> Partitions
        {
            get
            {
                return _partitions;
            }
        }

        public Partition[] SerializablePartitions
        {
            get { return _partitions.ToArray(); }
            set { _partitions.Init(value); }
        }

        readonly List<AnalysisDimension> _dimensions = new List<AnalysisDimension>();
        [XmlIgnore]
        public IList<AnalysisDimension> AnalysisDimensions
        {
            get
            {
                return _dimensions;
            }
        }

        public AnalysisDimension[] SerializableAnalysisDimensions
        {
            get { return _dimensions.ToArray(); }
            set { _dimensions.Init(value); }
        }

        DatabaseConnectionInfo _sourceConnection = new DatabaseConnectionInfo();
        public DatabaseConnectionInfo SourceConnectionInfo
        {
            get { return _sourceConnection; }
            // Null becomes an empty connection info, so SourceConnectionInfo is never null.
            set { _sourceConnection = value ?? new DatabaseConnectionInfo(); }
        }
    }
}
