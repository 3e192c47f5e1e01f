/*
 * Decides whether a server name refers to the local machine by resolving both names through DNS to
 * their canonical host names and comparing them as exact strings.
 */
using Autofac.AttributeExtensions;
using System;
using System.Diagnostics.CodeAnalysis;
using System.Net;
using System.Windows.Forms;
using GarmeFen.Core.BackgroundTasks;
using Pelvazo.Text;

namespace GarmeFen.Portal.Helpers
{
    [SingleInstance(As = new[] { typeof(IServerNameChecker) })]
    public class ServerNameChecker : IServerNameChecker
    {
        // Static, so every instance shares the local resolved name.
        private static string _currentMachineName;

        public bool MatchesThisMachine(string serverName)
        {
            return CurrentMachineName == GetNormalizedServerName(serverName);
        }

        // Resolved on first access; a failed lookup leaves null, so the lookup is retried next
        // time.
        public string CurrentMachineName => _currentMachineName ??
                                            (_currentMachineName = DefaultGetNormalizedServerName(
                                                 SystemInformation.ComputerName));

        public string GetNormalizedServerName(string server)
        {
            return DefaultGetNormalizedServerName(server);
        }

        [return: NotNullIfNotNull("server")]
        private static string DefaultGetNormalizedServerName(string server)
        {
            try
            {
                // Null or empty input skips DNS; any lookup exception also yields null.
                return server.IsNullOrEmpty() ? null : Dns.GetHostEntry(server).HostName;
            }
            catch (Exception)
            {
                return null;
            }
        }
    }
}
