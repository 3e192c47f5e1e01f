using System;
using System.Collections.Generic;
using System.Linq;
using Autofac.AttributeExtensions;
using GarmeFen.Portal.Controls.UserControls.ResourceControls.ReportPacks;
using GarmeFen.Portal.Pages.Printing;
using Pelvazo.Collections;

namespace GarmeFen.Portal.Printing.Resources.ReportPacks;

[SingleInstance(As = [typeof(ITableOfContentsPrintModelBuilder)])]
public class TableOfContentsPrintModelBuilder : ITableOfContentsPrintModelBuilder {
    public TableOfContentsPrintModel Build(TableOfContentsInfo tocInfo) {
        // Pages are numbered before filtering, so documents left out of the contents still take up
        // pages and push later entries back.
        var pagedDocuments = ToPagedDocuments(tocInfo.DocumentsInfo).Where(d => d.Item2.IncludeInToc).ToList();
        return new TableOfContentsPrintModel {
            Title = ReportPackText.Label_Contents,
            Items = GroupByHierarchy<string, Tuple<int, PdfDocumentInfo>, TableOfContentsEntry>(pagedDocuments, x => x.Item2.HierarchyPath, BuildEntry).ToList()
        };
    }

    /// <summary>
    /// Converts a sequence of <see cref="PdfDocumentInfo">documents</see> obtained in the exact order in which
    /// they are to appear in the final PDF into a sequence of tuples containing the 1-based page number on which
    /// each respective document appears along with the document info.
    /// </summary>
    private static IEnumerable<Tuple<int, PdfDocumentInfo>> ToPagedDocuments(IEnumerable<PdfDocumentInfo> documents) {
        var page = 1;
        foreach (var document in documents) {
            // The start page is yielded before this document's length is added. For example,
            // documents of 2 and 3 pages start on pages 1 and 3, and a third would start on page
            // 6.
            yield return Tuple.Create(page, document);
            page += document.PageCount;
        }
    }

    private static TableOfContentsEntry BuildEntry(IGrouping<string, Tuple<int, PdfDocumentInfo>> group,
        IEnumerable<TableOfContentsEntry> children) => new() {
            Name = group.Key,
            PageNumber = group.First().Item1,
            Items = children.ToList()
        };

    /// <summary>
    /// Performs the same function as <see cref="Enumerable.GroupBy{TSource,TKey,TElement,TResult}"/> only
    /// supports grouping hierarchical group selectors of an arbitrary depth. Projects each grouping with a
    /// <paramref name="selector"/> that takes a grouping and sequence of results, the latter representing
    /// an optional nested hierarchical structure.
    /// </summary>
    private static IEnumerable<TResult> GroupByHierarchy<TGroup, TSource, TResult>(
        IEnumerable<TSource> source,
        Func<TSource, IEnumerable<TGroup>> hierarchySelector,
        Func<IGrouping<TGroup,TSource>,IEnumerable<TResult>,TResult> selector) {

        // ReSharper disable PossibleMultipleEnumeration

        if (source == null) {
            throw new ArgumentNullException(nameof(source));
        }
        if (hierarchySelector == null) {
            throw new ArgumentNullException(nameof(hierarchySelector));
        }
        if (selector == null) {
            throw new ArgumentNullException(nameof(selector));
        }
        return GroupByHierarchy(source, hierarchySelector, selector, 0);
    }

    private static IEnumerable<TResult> GroupByHierarchy<TGroup, TSource, TResult>(
        IEnumerable<TSource> source,
        Func<TSource, IEnumerable<TGroup>> hierarchySelector,
        Func<IGrouping<TGroup, TSource>, IEnumerable<TResult>, TResult> selector,
        int level) {

        // Recursion stops once no path in this group has an element at this level.
        if (source.None() || source.Max(x => hierarchySelector(x).Count()) <= level) { return Enumerable.Empty<TResult>(); }
        // GroupBy keeps the order in which keys first appear, so sections follow print order. Each
        // group's first element is therefore its earliest document.
        return source.Where(x => hierarchySelector(x).Count() > level).GroupBy(x => hierarchySelector(x).ElementAt(level)).Select(g => selector(g, GroupByHierarchy(g, hierarchySelector, selector, level + 1)));
    }
}
