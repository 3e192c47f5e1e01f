using Pelvazo.Attributes;
using Pelvazo.Web.Core.Resources.DataSource;

namespace ObmeDor.UI.Tableau
{
    /// <summary>
    /// The result of testing a Tableau server connection (TableauServerConnectionTester): a default result is a
    /// pass; a failure carries Fail and one detail with its message, as the other test connection results do.
    /// </summary>
    [UsedInTypeScript]
    public class TableauTestConnectionResult : TestConnectionResult
    {
    }
}
