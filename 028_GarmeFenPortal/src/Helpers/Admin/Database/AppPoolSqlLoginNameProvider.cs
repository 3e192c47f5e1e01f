using GarmeFen.Core.Security;

namespace GarmeFen.Portal.Helpers.Admin.Database
{
    public class AppPoolSqlLoginNameProvider : IAppPoolSqlLoginNameProvider
    {
        private readonly IApplicationPoolUser _applicationPoolUser;
        private readonly ISqlServerNameChecker _sqlServerNameChecker;
        private readonly IComputerAccountNameProvider _computerAccountNameProvider;
        private readonly ISqlServerInstanceNameParser _sqlServerInstanceNameParser;

        public AppPoolSqlLoginNameProvider(
            IApplicationPoolUser applicationPoolUser, 
            ISqlServerNameChecker sqlServerNameChecker, 
            IComputerAccountNameProvider computerAccountNameProvider, 
            ISqlServerInstanceNameParser sqlServerInstanceNameParser)
        {
            _applicationPoolUser = applicationPoolUser;
            _sqlServerNameChecker = sqlServerNameChecker;
            _computerAccountNameProvider = computerAccountNameProvider;
            _sqlServerInstanceNameParser = sqlServerInstanceNameParser;
        }

        /// <summary>
        /// Gets the SQL login name that corresponds to the current application pool user. In most cases
        /// this is the name of the application pool user, but there is a special case where this must be
        /// the machine account, not the application pool user.
        /// </summary>
        /// <param name="serverInstanceName">The name of the SQL server instance that the application pool
        /// user will connect to.</param>
        /// <returns>The name the SQL login account that the application pool user should use to connect
        /// to the specified SQL server instance.</returns>
        public string GetAppPoolSqlLoginName(string serverInstanceName)
        {
            var hostName = _sqlServerInstanceNameParser.GetHostName(serverInstanceName);

            // Network Service reaches a remote SQL Server as the machine account, so the login
            // must be created for that account.
            if (_applicationPoolUser.IsNetworkServiceAccount && !_sqlServerNameChecker.MatchesThisMachine(hostName))
            {
                return _computerAccountNameProvider.ComputerAccountName;
            }
            // Regular case, just return the name of the app pool user.

            return _applicationPoolUser.UserName;
        }
    }
}
