/*
 * Kinds of report pack item; Resource is zero and the default.
 */
namespace GarmeFen.Resources.ReportPacks
{
    public enum ReportPackItemType
    {
        Resource,
        SectionBreak,
        TableOfContents,
        BlankPage
    }
}
