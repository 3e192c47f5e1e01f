/*
 * Admin UI results for SQL server checks. A plain result carries only a status and message, a
 * databases result adds the database list, and each option labels a database by its version.
 */
using Pelvazo.Attributes;
using Pelvazo.Text;
using Status = GarmeFen.Core.Resources.DataSources.Status;

namespace GarmeFen.Portal.Models.Admin.Database
{
	[UsedInTypeScript]
	public class SqlServerConnectionResult(Status status, string message)
	{
		public Status Status => status;
		public string Message => message;

		/// <summary>
		/// A shared instance of a passing result with an empty message.
		/// </summary>
		public static readonly SqlServerConnectionResult Pass = new (Status.Pass, string.Empty);
	}

	[UsedInTypeScript]
	public class SqlServerDatabasesResult : SqlServerConnectionResult
	{
		public SqlServerDatabasesResult(Status status, string message) : base(status, message) { }

		public SqlServerDatabasesResult(IEnumerable<SqlDatabaseOption> databases) : this(Status.Pass, string.Empty)
		{
			Databases = databases;
		}

		/// <summary>
		/// Defaults to an empty sequence, so failed results never expose null.
		/// </summary>
		public IEnumerable<SqlDatabaseOption> Databases { get; } = Enumerable.Empty<SqlDatabaseOption>();
	}

	[UsedInTypeScript]
	public class SqlDatabaseOption(string name, string marketingVersion)
	{
		private readonly string _version = marketingVersion;
		public string Name { get; } = name;
		public bool IsGarmeFenDatabase => _version.IsNotEmpty();
		/// <summary>
		/// For example, name "Sales" with version "7.2" gives "Sales (7.2)" and counts as a product
		/// database. An empty version gives just "Sales".
		/// </summary>
		public string Caption => !_version.IsNotEmpty() ? Name : $"{Name} ({_version})";
	}
}
