/*
 * Decides whether a SQL Server name refers to this machine. It first checks common local aliases
 * and then defers to an injected checker.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autofac.AttributeExtensions;
using GarmeFen.Core.BackgroundTasks;

namespace GarmeFen.Portal.Helpers
{
    [SingleInstance(As = new [] {typeof(ISqlServerNameChecker)})]
    public class SqlServerNameChecker : ISqlServerNameChecker
    {
        public SqlServerNameChecker(IServerNameChecker serverNameChecker)
        {
            _serverNameChecker = serverNameChecker;
        }

        public bool MatchesThisMachine(string serverName)
        {
            // The alias check short-circuits, so "LOCALHOST" or "." never reach the injected
            // checker, while "localhost\SQLEXPRESS" is not an alias and does reach it.
            return IsLocalhostAlias(serverName) || _serverNameChecker.MatchesThisMachine(serverName);
        }

        static bool IsLocalhostAlias(string serverName)
        {
            // Each alias is compared case-insensitively against the whole name; a null name
            // matches none.
            return LocalhostAliases.Any(l => l.Equals(serverName, StringComparison.OrdinalIgnoreCase));
        }

        private static readonly List<string> LocalhostAliases = new List<string>(3)
        {
            "localhost", "(local)", "."
        };
        private IServerNameChecker _serverNameChecker;
    }
}
