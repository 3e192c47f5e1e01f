/*
 * Turns header and content cell formatters into FormattedPivotTableCell instances. Each call
 * starts a fresh CellStyleBuilder from the theme component provider and lets the formatter write
 * into it only when the settings say the table is styled; otherwise the builder's untouched Style
 * is used. Headers carry their indents and spans, while content cells take the cell's defaults of
 * no indent and single spans.
 */
using System;
using GarmeFen.Presentation.PivotTables.CellFormatting;
using GarmeFen.Resources.CellSets;

namespace GarmeFen.Presentation.PivotTables;

public class FormattedCellFactory : IFormattedCellFactory
{
    private IThemeComponentProvider _componentProvider;
    private ICellContentBuilder _cellContentBuilder;
    private XmlCellReader _xmlCellReader;

    public FormattedCellFactory(IThemeComponentProvider componentProvider,
                                ICellContentBuilder cellContentBuilder,
                                XmlCellReader xmlCellReader)
    {
        _componentProvider = componentProvider;
        _cellContentBuilder = cellContentBuilder;
        _xmlCellReader = xmlCellReader;
    }

    public FormattedPivotTableCell Create(IPivotTableFormatter pivotTableFormatter,
                                          IHeaderCellFormatter headerFormatter,
                                          PivotTableSettings pivotTableSettings)
    {
        if (headerFormatter == null) { throw new ArgumentNullException(nameof(headerFormatter)); }
        var styleBuilder = new CellStyleBuilder(_componentProvider);
        if (pivotTableSettings.IsStyled())
        {
            headerFormatter.FormatHeader(pivotTableFormatter, styleBuilder);
        }

        // VerticalSpan becomes the row span and HorizontalSpan the column span.
        return new FormattedPivotTableCell(GetHeaderContent(headerFormatter.Caption), styleBuilder.Style, null, headerFormatter.Indents,
                                           headerFormatter.VerticalSpan, headerFormatter.HorizontalSpan);
    }

    public FormattedPivotTableCell Create(IPivotTableFormatter pivotTableFormatter,
                                          IContentCellFormatter contentCellFormatter,
                                          PivotTableSettings pivotTableSettings)
    {
        if (contentCellFormatter == null) { throw new ArgumentNullException(nameof(contentCellFormatter)); }
        var styleBuilder = new CellStyleBuilder(_componentProvider);
        if (pivotTableSettings.IsStyled())
        {
            contentCellFormatter.FormatCell(pivotTableFormatter, styleBuilder);
        }

        // The annotation is read only when annotations are included, and a missing annotation
        // yields null rather than an exception.
        return new FormattedPivotTableCell(_cellContentBuilder.CreateCellContent(contentCellFormatter.Value), styleBuilder.Style,
                                           pivotTableSettings.IncludeAnnotations()
                                               ? contentCellFormatter.GetAnnotation()?.Value : null);
    }

    private ICellContent GetHeaderContent(string caption)
    {
        // A null caption becomes TextContent with null text instead of going to the XML reader;
        // every other caption, including an empty one, is parsed by it.
        if (caption is null) { return new TextContent(null); }

        return _xmlCellReader.CreateCellContent(caption);
    }
}
