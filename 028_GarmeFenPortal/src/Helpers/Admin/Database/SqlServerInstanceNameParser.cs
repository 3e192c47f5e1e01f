/*
 * Extracts the host part of a SQL Server instance name and throws a dedicated exception when none
 * is found.
 */
using System;
using System.Text.RegularExpressions;
using Autofac.AttributeExtensions;

namespace GarmeFen.Portal.Helpers.Admin.Database
{
    [SingleInstance(As = new[] { typeof(ISqlServerInstanceNameParser) })]
    public class SqlServerInstanceNameParser : ISqlServerInstanceNameParser
    {
        // An optional \\, tcp:, np: or lpc: prefix is skipped, and the host then runs up to the
        // first backslash, comma or whitespace. For example, "tcp:dbhost,1433" and
        // "dbhost\SQLEXPRESS" both give "dbhost", while text after a space gives no match.
        private static readonly Regex GetHostNameRegEx = new Regex(@"^(?:(?:\\\\)|(?:tcp:)|(?:np:)|(?:lpc:)?)([^\\,\s]+)\S*$",
            RegexOptions.IgnoreCase | RegexOptions.Multiline | RegexOptions.Compiled | RegexOptions.CultureInvariant);

        private const string GetHostNamePattern = @"^(?:(?:\\\\)|(?:tcp:)|(?:np:)|(?:lpc:)?)([^\\,\s]+)\S*$";

        public string GetHostName(string instanceName)
        {
            var match = GetHostNameRegEx.Match(instanceName);
            // When the match fails, group 1 is unsuccessful, and that raises the exception.
            var hostname = match.Groups[1];

            if (!hostname.Success)
            {
                throw new CouldNotGetHostNameFromSqlServerInstanceNameException(instanceName);
            }

            return hostname.Value;
        }
    }

    public class CouldNotGetHostNameFromSqlServerInstanceNameException : Exception
    {
        public CouldNotGetHostNameFromSqlServerInstanceNameException(string instanceName)
            : base("Could not determine the hostname or IP of the machine corresponding to the SQL server instance name: \"" + instanceName + "\"") { }
    }
}
