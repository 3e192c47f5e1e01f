/*
 * Result of a database initialization sent to the admin UI. The status is fixed by the
 * constructor, and the other fields are set afterwards.
 */
using Pelvazo.Attributes;
using Status = GarmeFen.Core.Resources.DataSources.Status;

namespace GarmeFen.Portal.Models.Admin.Database
{
	[UsedInTypeScript]
	public class InitializeDatabaseResult
	{
		public InitializeDatabaseResult(Status status)
		{
			Status = status;
		}

		public Status Status { get; private set; }
		/// <summary>
		/// Both start as null despite the non-null type, so readers must not assume they were set.
		/// </summary>
		public string ExternalUrl { get; set; } = null!;
		public string Message { get; set; } = null!;
	}
}
