using GarmeFen.Portal.Helpers;

namespace GarmeFen.Portal.Printing
{
    /// <summary>
    /// The style sheets a printed resource page uses: the resource's own sheets plus its print
    /// sheets. Registered per view scope (PrintModule's default, DashboardModule's for cells).
    /// </summary>
    public interface IPrintResourceStyleSheetProvider : IStyleSheetProvider
    {
    }
}
