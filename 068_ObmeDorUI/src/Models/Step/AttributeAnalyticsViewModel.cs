/*
 * Wraps a column's attribute analytics for the UI. Most settings pass straight through to the
 * wrapped analytics object. Column references are turned into plain column id strings for reading,
 * and back into references for writing. Link format attributes are built from the tokens found in
 * the resolved link template, and each token is paired with whatever column is mapped to it.
 */
using System.Collections.Generic;
using System.Linq;

using Pelvazo.Attributes;
using ObmeDor.Core.Analytics;
using ObmeDor.Core.DomainModel.Parameters;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Results;
using ObmeDor.Core.Relational;
using Pelvazo.Utilities;

namespace ObmeDor.UI.Models.Step;

[UsedInTypeScript]
public class AttributeAnalyticsViewModel
{
    private readonly IAttributeAnalytics _attributeAnalytics;
    /// <summary>
    /// This schema turns incoming column id strings back into column references.
    /// </summary>
    private readonly IPipelineTableSchema _schema;
    private readonly IParameterResolver _parameterResolver;
    private readonly ILinkTemplateResolver _linkTemplateResolver;

    public AttributeAnalyticsViewModel(
        IAttributeAnalytics attributeAnalytics,
        IPipelineTableSchema schema,
        IParameterResolver parameterResolver,
        ILinkTemplateResolver linkTemplateResolver)
    {
        _attributeAnalytics = attributeAnalytics;
        _schema = schema;
        _parameterResolver = parameterResolver;
        _linkTemplateResolver = linkTemplateResolver;
    }

    public bool Enabled
    {
        get => _attributeAnalytics.Enabled;
        set => _attributeAnalytics.Enabled = value;
    }

    public ReportingType ReportingType
    {
        get => _attributeAnalytics.ReportingType;
        set => _attributeAnalytics.ReportingType = value;
    }

    public AttributeDisplayType DisplayType
    {
        get => _attributeAnalytics.AttributeDisplayType;
        set => _attributeAnalytics.AttributeDisplayType = value;
    }

    [CanBeNull]
    public string NameColumn
    {
        get => _attributeAnalytics.NameColumn?.ColumnId?.Value;
        // A null id clears the reference. Any other id is looked up in the schema to build a local
        // column reference.
        set => _attributeAnalytics.NameColumn = value is null ? null : new LocalColumnReference(_schema[new ColumnId(value)]);
    }

    [CanBeNull]
    public string NameColumnName => _attributeAnalytics.NameColumn?.Name;

    public OrderBy OrderBy
    {
        get => _attributeAnalytics.OrderBy;
        set => _attributeAnalytics.OrderBy = value;
    }

    [CanBeNull]
    public string OrderByAttribute
    {
        get => _attributeAnalytics.OrderByAttribute?.ColumnId?.Value;
        set => _attributeAnalytics.OrderByAttribute = value is null ? null : new LocalColumnReference(_schema[new ColumnId(value)]);
    }

    [CanBeNull]
    public string OrderByAttributeName => _attributeAnalytics.OrderByAttribute?.Name;

    [CanBeNull]
    public string PropertyOf
    {
        get => _attributeAnalytics.PropertyOf?.ColumnId?.Value;
        set => _attributeAnalytics.PropertyOf = value is null ? null : new LocalColumnReference(_schema[new ColumnId(value)]);
    }

    [CanBeNull]
    public string PropertyOfName => _attributeAnalytics.PropertyOf?.Name;

    [CanBeNull]
    public string LinkTemplate => _attributeAnalytics.LinkTemplate?.Value;

    [CanBeNull]
    public string CustomLinkTemplate => _attributeAnalytics.CustomLinkTemplate;

    public List<LinkFormatAttributeViewModel> LinkFormatAttributes
    {
        get
        {
            // The list has one entry per distinct token in the resolved template, even when no
            // column is mapped to that token. Mappings for tokens that are not in the template are
            // left out.
            var mappings = _attributeAnalytics.LinkFormatAttributes;
            return GetLinkTemplateTokens()
                .Select(token => new LinkFormatAttributeViewModel
                {
                    TokenName = token,
                    Column = mappings.TryGetValue(token, out var col) ? col?.ColumnId?.Value : null
                })
                .ToList();
        }
    }

    private IReadOnlyList<string> GetLinkTemplateTokens()
    {
        // Safe applies token extraction to the resolved template. If that yields null, the result
        // is an empty array. Duplicate tokens are removed so each appears only once.
        return _linkTemplateResolver.Resolve(_attributeAnalytics, _parameterResolver)
            .Safe(NamedLinkTemplateConverter.ExtractTokens)?.Distinct().ToArray() ?? [];
    }

    /// <summary>
    /// The wrappers are created again on each enumeration, one per additional key column.
    /// </summary>
    public IEnumerable<ColumnReferenceViewModel> AdditionalKeyColumns =>
        _attributeAnalytics.AdditionalKeyColumns.Select(c => new ColumnReferenceViewModel(c));
}
