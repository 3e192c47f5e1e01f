/*
 * Builds the summary tree for a common pipeline definition resource. Build passes the node factory
 * a child sequence in a fixed order: first the subclass's property nodes, then a table row holding
 * the resource name, then a category of column nodes. Columns are sorted case-insensitively by
 * their default-culture name. Each column node lists its database name, data type, an optional
 * description and the optional flag. A subclass supplies only ResourcePropertiesSummary and hands
 * the node factory to the base constructor.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GarmeFen.Core.Resources;
using ObmeDor.Core.DomainModel.CommonDataModel;
using ObmeDor.UI.Localization;
using ObmeDor.UI.Models.Pipeline;
using ObmeDor.UI.Models.Pipeline.Summary.DiffView;
using Pelvazo.Web.Core.Models.Summaries;
using Pelvazo.Web.Core.Models.Summaries.SummaryNodes;

namespace ObmeDor.UI.Resources.SummaryBuilders
{
    public abstract class BaseCommonPipelineDefinitionResourceSummaryBuilder<T> : ResourceSummaryBuilder<T> where T : ModellerResource<ICommonPipelineDefinitionState>
    {
        private readonly IResourceNodeFactory resourceNodeFactory;

        protected BaseCommonPipelineDefinitionResourceSummaryBuilder(IResourceNodeFactory resourceNodeFactory)
        {
            this.resourceNodeFactory = resourceNodeFactory;
        }

        /// <summary>
        /// Subclass hook. Its nodes appear ahead of the table and column nodes because Build
        /// concatenates them first.
        /// </summary>
        protected abstract IEnumerable<ISummaryNode> ResourcePropertiesSummary(T resource);

        protected override IResourceNode Build(T item, ISummaryResourceProvider resourceProvider)
        {
            return resourceNodeFactory.Create(item, ResourcePropertiesSummary(item).Concat(ResourceSummary(item)));
        }

        private static IEnumerable<ISummaryNode> ResourceSummary(JsonResource<ICommonPipelineDefinitionState> item)
        {
            var data = item.Data;
            // The table row's caption value comes from the resource's own name, not from any
            // column.
            yield return new TableNode(new PropertyRowNode(CommonPipelineDefinitionText.TableName_Caption, new StringNode(item.Name.DefaultCultureValue)));
            // OrdinalIgnoreCase sorting means columns "beta" and "Alpha" come out as "Alpha", then
            // "beta", whatever their stored order.
            yield return new CategoryNode(CommonPipelineDefinitionText.ColumnsHeader, data.Columns.OrderBy(c => c.Name.DefaultCultureValue, StringComparer.OrdinalIgnoreCase).Select(RequiredColumnSummary));
        }

        private static ISummaryNode RequiredColumnSummary(CommonPipelineColumn column)
        {
            // The column id string is the node key, and the default-culture name fills both name
            // arguments.
            return new ColumnNode(
                column.Id.Value.ToString(),
                column.Name.DefaultCultureValue,
                column.Name.DefaultCultureValue,
                new ListNode(ColumnProperties(column), true, CompareChildren.AsGroup));
        }

        private static IEnumerable<PropertyNode> ColumnProperties(CommonPipelineColumn column)
        {
            yield return new PropertyNode(CommonPipelineDefinitionText.ColumnDatabaseName_Caption, new StringNode(column.Name.DefaultCultureValue));
            yield return new PropertyNode(CommonPipelineDefinitionText.ColumnDataType_Caption, new ValueNode(column.DataType.FriendlyName));
            // The description row appears only when the text is neither null nor empty, so a
            // column without one has three properties instead of four.
            if (!string.IsNullOrEmpty(column.Description.DefaultCultureValue))
            {
                yield return new PropertyNode(CommonPipelineDefinitionText.ColumnDescription_Caption, new ValueNode(column.Description.DefaultCultureValue));
            }

            yield return new PropertyNode(CommonPipelineDefinitionText.ColumnOptional_Caption, new BooleanNode(column.Optional));
        }
    }
}
