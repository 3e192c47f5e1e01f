/*
 * Builds a plain-text summary node for one cube relationship mapping. It puts the resolved foreign
 * key column name and primary key column name, in that order, into a non-localised format string.
 */
using Autofac.AttributeExtensions;
using Pelvazo.Web.Core.Models.Summaries.SummaryNodes;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Results;
using ObmeDor.UI.Localization;
using Pelvazo.Text;

namespace ObmeDor.UI.Models.Relationship
{
    [SingleInstance(As = new[] { typeof(ICubeRelationshipMappingSummaryBuilder) })]
    public class CubeRelationshipMappingSummaryBuilder : ICubeRelationshipMappingSummaryBuilder
    {
        public ISummaryNode Build(ICubeRelationshipMapping mapping, IPipelineTableSchema foreignKeySchema, IPipelineTableSchema primaryKeySchema)
        {
            string summary = RelationshipText_NonLocal.RelationMapping_Format.FormatWith(GetColumnName(mapping.ForeignKey, foreignKeySchema), GetColumnName(mapping.PrimaryKey, primaryKeySchema));
            return new StringNode(summary);
        }

        private static string GetColumnName(IColumnReference columnReference, IPipelineTableSchema schema)
        {
            // Falls back in order: the display name of the column resolved against the given
            // schema, then the name held on the reference itself, then a placeholder text. A
            // column that is absent from the schema still gets a label this way.
            return columnReference.Resolve(schema)?.Name.Display ?? columnReference.Name ?? PipelineText.Relationships_NoColumn;
        }
    }
}
