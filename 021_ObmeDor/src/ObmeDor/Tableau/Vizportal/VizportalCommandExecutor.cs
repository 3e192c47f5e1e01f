using System.Net;
using Microsoft.FSharp.Control;
using Microsoft.FSharp.Core;

namespace ObmeDor.Tableau.Vizportal
{
    /// <summary>
    /// A portal session: the cookies (session and XSRF token) of one login, kept for the calls
    /// made after it.
    /// </summary>
    public sealed class VizportalCommandExecutor
    {
        internal readonly CookieContainer cookieContainer;
        internal readonly IConnectionInfo connectionInfo;

        public VizportalCommandExecutor(IConnectionInfo connectionInfo)
        {
            this.connectionInfo = connectionInfo;
            cookieContainer = new CookieContainer();
        }

        /// <summary>
        /// Logs in, then switches to the connection's site.
        /// </summary>
        public FSharpAsync<Unit> Login()
        {
            return ExtraTopLevelOperators.DefaultAsyncBuilder.Delay(new Combinators.LoginFlowAsync.LoginThenSwitchSite { @this = this });
        }
    }
}
