/*
 * Rejects the names master, model, msdb and tempdb, ignoring case, and makes a name valid by
 * appending an underscore, so "MSDB" becomes "MSDB_".
 */
using System.Collections.Generic;
using ObmeDor.Core.DomainModel.Validation;

namespace ObmeDor.Warehouse.MsSqlServer.NameCheckers
{
	public class MsSqlServerModelNameChecker : CachingNameChecker
	{
		private static readonly HashSet<string> InvalidSystemDatabases = new HashSet<string>(
			new[] {"master", "model", "msdb", "tempdb"},
			System.StringComparer.OrdinalIgnoreCase);
		private const string SuffixChar = "_";

		protected override bool ValidateName(string name)
		{
			return !InvalidSystemDatabases.Contains(name);
		}

		protected override string MakeNameValid(string name)
		{
			return name + SuffixChar;
		}
	}
}
