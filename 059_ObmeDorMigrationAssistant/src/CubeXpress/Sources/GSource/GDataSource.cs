/*
 * Describes a generic data source with a fixed name and no version. The Accept overloads dispatch
 * to the generic overload of Visit.
 */
using System.Xml.Serialization;
using Microsoft.AnalysisServices;
using Pelvazo.Serialization;

namespace ObmeDor.MigrationAssistant.CubeXpress.Sources.GSource
{
    [PreviousTypeName("Pelvazo.CustomizationWizard.GSource.GDataSource, Sources.GSource")]
    public class GDataSource : DataSource
    {
        public const string GenericSourceName = "Generic Source";

        public override string SourceName 
        {
            get { return GenericSourceName; }
        }

        public override string SourceVersion
        {
            // Returns null rather than a string, so callers that read SourceVersion must handle a
            // missing version for this source.
            get { return null; }
        }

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
