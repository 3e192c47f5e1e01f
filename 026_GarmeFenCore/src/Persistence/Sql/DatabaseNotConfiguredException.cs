/*
 * Exception with a fixed message, raised when no database configuration exists.
 */
using System;

namespace GarmeFen.Core.Persistence.Sql
{
	public class DatabaseNotConfiguredException : Exception
	{
		public DatabaseNotConfiguredException()
			: base( "There is no database configuration." )
		{ }
	}
}
