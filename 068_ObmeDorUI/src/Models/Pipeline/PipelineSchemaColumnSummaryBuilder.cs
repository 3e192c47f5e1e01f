/*
 * Builds the summary tree shown for one pipeline schema column: a column node whose children are
 * property nodes. Build supplies the column's identity and names. ColumnProperties lazily yields
 * the children in display order, asking the shared PipelineSummaryContext for settings,
 * description, key status and names. It hands the measure, attribute and remaining-settings
 * sections to the injected builders. The measure and attribute sections appear only when the
 * context says the pipeline or column qualifies.
 */
using ObmeDor.UI.Models.Pipeline.Summary.DiffView;
using System.Collections.Generic;
using System.Linq;
using Autofac.AttributeExtensions;
using Pelvazo.Collections;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.Relational;
using ObmeDor.UI.Localization;
using Pelvazo.Text;
using Pelvazo.Web.Core.Models.Summaries.SummaryNodes;

namespace ObmeDor.UI.Models.Pipeline
{
    [SingleInstance(As = new[] { typeof(IPipelineSchemaColumnSummaryBuilder) } )]
    public class PipelineSchemaColumnSummaryBuilder : IPipelineSchemaColumnSummaryBuilder
    {
        private readonly PipelineColumnSettingsSummaryBuilder m_columnSettingsSummaryBuilder;
        private readonly IMeasureAnalyticsSummaryBuilder m_measureAnalyticsSummaryBuilder;
        private readonly IAttributeAnalyticsSummaryBuilder m_attributeAnalyticsSummaryBuilder;

        public PipelineSchemaColumnSummaryBuilder(PipelineColumnSettingsSummaryBuilder columnSettingsSummaryBuilder,
            IMeasureAnalyticsSummaryBuilder measureAnalyticsSummaryBuilder,
            IAttributeAnalyticsSummaryBuilder attributeAnalyticsSummaryBuilder)
        {
            m_columnSettingsSummaryBuilder = columnSettingsSummaryBuilder;
            m_measureAnalyticsSummaryBuilder = measureAnalyticsSummaryBuilder;
            m_attributeAnalyticsSummaryBuilder = attributeAnalyticsSummaryBuilder;
        }

        // The column node takes the id's string value, the display name and the database name, and
        // its child list wraps the lazy property sequence.
        public ColumnNode Build(IColumn item, PipelineSummaryContext context)
        {
            return new ColumnNode(
                item.Id.Value,
                item.Name.Display,
                item.Name.Database,
                new ListNode(ColumnProperties(item, context)));
        }

        // This is an iterator, so nothing here runs until the sequence is enumerated, and the
        // order of the yields sets the order of sections in the summary.
        private IEnumerable<ISummaryNode> ColumnProperties(IColumn item, PipelineSummaryContext context)
        {
            // Properties

            IColumnAnalytics columnSettings = context.GetColumnSettings(item.Id);

            yield return new InlineListNode(false, BasicColumnProperties(item, columnSettings, context));

            string? description = context.GetColumnDescription(item.Id);
            // An empty description adds no node.
            if (description.IsNotEmpty())
            {
                yield return new PropertyNode(PipelineText.Description, new StringNode(description));
            }

            // Configuration

            // MEASURES
            if (context.IsWarehouseAndCube)
            {
                foreach (var node in m_measureAnalyticsSummaryBuilder.Build(columnSettings.MeasureAnalytics))
                {
                    yield return node;
                }
            }

            // ATTRIBUTES
            if (context.HasCubeOrIsPrimaryKey(item.Id))
            {
                // The primary key flag is computed once, passed to the attribute builder, and
                // reused for the additional keys check below.
                var isPrimaryKey = context.IsPrimaryKeyColumn(item.Id);
                foreach (var node in m_attributeAnalyticsSummaryBuilder.Build(columnSettings.AttributeAnalytics, isPrimaryKey))
                {
                    yield return node;
                }

                if (isPrimaryKey)
                {
                    // When the pipeline has no additional warehouse keys, columns is null and no
                    // property node is emitted. Otherwise each key becomes one inline value.
                    var columns = context.Pipeline.AdditionalWarehouseKeys.NullIfEmpty()?.ToArray();
                    if (columns != null)
                    {
                        yield return new PropertyNode(ColumnText.Label_AdditionalWarehouseKeyColumns, new InlineListNode(
                            false, columns.Select(AdditionalKeyColumn)));
                    }
                }
            }

            // REST
            yield return new PropertyNode(ModellerText.Database_PhysicalName, 
                new StringNode(item.Name.Database.Value));

            // The column settings nodes come last, after the physical name that every column gets.
            foreach (var node in m_columnSettingsSummaryBuilder.Build(item.Id, context))
            {
                yield return node;
            }
        }

        // Yields tag-like values in a fixed order: data type, primary key marker, friendly name,
        // then the attribute and measure flags. Every key except the friendly name's comes from an
        // option enum's name.
        private static IEnumerable<ISummaryNode> BasicColumnProperties(IColumn item, IColumnAnalytics columnSettings, PipelineSummaryContext context)
        {
            yield return new ValueNode(item.DataType.FriendlyName) { Key = PipelineSchemaColumnSummaryOption.DataType.ToString() };

            if (context.IsPrimaryKeyColumn(item.Id))
            {
                yield return new ValueNode(PipelineText.Schema_Primary_Key_Column_Tooltip) { Key = PipelineSchemaColumnSummaryOption.PrimaryKey.ToString() };
            }
            var name = context.GetFriendlyName(item.Id);
            if (name != null)
            {
                // The friendly name serves as both the value and the key.
                yield return new ValueNode(name) { Key = name };
            }
            if (columnSettings.AttributeAnalytics.Enabled)
            {
                yield return new ValueNode(ColumnText.Title_Attribute) { Key = PipelineSchemaColumnSummaryOption.AttributeEnabled.ToString() };
            }
            if (columnSettings.MeasureAnalytics.Enabled)
            {
                yield return new ValueNode(ColumnText.Title_Measure) { Key = PipelineSchemaColumnSummaryOption.MeasureEnabled.ToString() };
            }
        }

        private static ISummaryNode AdditionalKeyColumn(ILocalColumnReference column)
        {
            // Prefers the column id and falls back to the name. Example: a reference with no id
            // and the name OrderNo gives value, key and caption all OrderNo, while with an id the
            // caption still shows the name.
            var value = column.ColumnId?.Value ?? (string)column.Name;

            return new ValueNode(value)
            {
                Key = value,
                Caption = (string)column.Name
            };
        }
    }
}
