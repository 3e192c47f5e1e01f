using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using GarmeFen.Portal.Controls;
using Pelvazo.Collections;
using Pelvazo.Query.QueryParts;
using Pelvazo.Web.Core.Models.Summaries.SummaryNodes;

namespace GarmeFen.Portal.Models.QueryParts.Template;

/// <summary>
/// A template instance is summarised by its fields, in the order the editor shows them, each as a
/// template field node holding its value; then its template instances (the caller's first, then
/// its own). The node for the instance itself comes from the node factory around this builder.
/// </summary>
public class TypedTemplateInstanceSummaryBuilder<T> : IQueryPartSummaryBuilder<T> where T : TypedTemplateInstance
{
    public TypedTemplateInstanceSummaryBuilder(IQueryPartSummaryBuilder<IQueryPart> queryPartSummaryBuilder)
    {
        _queryPartSummaryBuilder = queryPartSummaryBuilder;
    }

    public IEnumerable<ISummaryNode> Build(T item, IQueryPartInfoProvider infoProvider, params TypedTemplateInstance[] externalTemplateInstances)
    {
        var fieldsSummary = item.FieldsForRendering().Select(f => FieldSummary(item, f.Key, f.Value, infoProvider)).NotNull();
        var templatesSummary = externalTemplateInstances.Concat(item.TemplateInstances).SelectMany(i => _queryPartSummaryBuilder.Build(i, infoProvider));
        return fieldsSummary.Concat(templatesSummary);
    }

    /// <summary>
    /// An unset field is left out. A query part is summarised like any part; any other value (user
    /// input, a drop-down choice, a number) is shown as a constant.
    /// </summary>
    private ISummaryNode FieldSummary(T item, string key, ExpressionTemplateField field, IQueryPartInfoProvider infoProvider)
    {
        var value = item.GetInstanceValue(key);
        if (value == null)
        {
            return null;
        }

        var valueSummary = value is IQueryPart queryPart
            ? _queryPartSummaryBuilder.Build(queryPart, infoProvider)
            : new ConstantNode(System.Convert.ToString(value, CultureInfo.CurrentCulture)).ToEnumerable<ISummaryNode>();

        return new TemplateFieldNode(field.Name?.Value ?? key, valueSummary);
    }

    private readonly IQueryPartSummaryBuilder<IQueryPart> _queryPartSummaryBuilder;
}
