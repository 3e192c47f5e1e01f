/*
 * Visitor over the four report pack item kinds, each visit taking a TArg argument and returning T.
 */
namespace GarmeFen.Resources.ReportPacks
{
    public interface IReportPackItemVisitor<TArg, out T>
    {
        T Visit(ResourceReportPackItem item, TArg arg);
        T Visit(TocReportPackItem item, TArg arg);
        T Visit(BlankPageReportPackItem item, TArg arg);
        T Visit(SectionBreakReportPackItem item, TArg arg);
    }
}
