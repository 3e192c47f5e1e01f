using System;
using System.Xml.Serialization;

namespace GarmeFen.Resources.ReportPacks
{
    /// <summary>
    /// One entry of a report pack: a resource, a table of contents, a blank page or a section break.
    /// Its kind is told by <see cref="ItemType"/>, and visitors (printing, diagnosis) dispatch on it
    /// through <see cref="Accept{TArg,T}"/>.
    /// </summary>
    [Serializable]
    [XmlInclude(typeof(ResourceReportPackItem))]
    [XmlInclude(typeof(TocReportPackItem))]
    [XmlInclude(typeof(BlankPageReportPackItem))]
    [XmlInclude(typeof(SectionBreakReportPackItem))]
    public abstract class ReportPackItem
    {
        /// <summary>Names the item within its pack (the designer's selection and table-of-contents entries).</summary>
        public Guid Id { get; set; } = Guid.NewGuid();

        public abstract ReportPackItemType ItemType { get; }

        public abstract T Accept<TArg, T>(IReportPackItemVisitor<TArg, T> visitor, TArg arg);

        /// <summary>Runs the function given for this item's kind.</summary>
        public T Match<T>(
            Func<ResourceReportPackItem, T> resourceItem,
            Func<SectionBreakReportPackItem, T> sectionBreakItem,
            Func<TocReportPackItem, T> tocItem,
            Func<BlankPageReportPackItem, T> blankPageItem)
        {
            return Accept(new MatchVisitor<T>(resourceItem, sectionBreakItem, tocItem, blankPageItem), (object)null);
        }

        private sealed class MatchVisitor<T>(
            Func<ResourceReportPackItem, T> resourceItem,
            Func<SectionBreakReportPackItem, T> sectionBreakItem,
            Func<TocReportPackItem, T> tocItem,
            Func<BlankPageReportPackItem, T> blankPageItem) : IReportPackItemVisitor<object, T>
        {
            public T Visit(ResourceReportPackItem item, object arg) => resourceItem(item);
            public T Visit(TocReportPackItem item, object arg) => tocItem(item);
            public T Visit(BlankPageReportPackItem item, object arg) => blankPageItem(item);
            public T Visit(SectionBreakReportPackItem item, object arg) => sectionBreakItem(item);
        }
    }
}
