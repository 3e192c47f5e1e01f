/*
 * Wraps a failure to set the database owner. The cause is kept as the inner exception and its
 * message is included.
 */
namespace GarmeFen.Portal.Helpers.Admin.Database
{
	using System;

	public class CouldNotSetDatabaseOwnerException : Exception
	{
		public CouldNotSetDatabaseOwnerException(Exception innerException)
			: base($"Could not set database owner: {innerException.Message}", innerException)
		{
		}
	}
}
