/*
 * Exception with a fixed message, raised when the database is not online.
 */
using System;

namespace GarmeFen.Core.Persistence.Sql
{
	public class DatabaseOfflineException : Exception
	{
		public DatabaseOfflineException()
			: base( "Database is currently not online." )
		{ }
	}
}
