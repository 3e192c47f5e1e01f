/*
 * Handles deletion of a Resource in the context of its Organization.
 */
using GarmeFen.Core.Security;

namespace GarmeFen.Core.Persistence.Sql
{
	public interface ISqlResourceDeleteHandler
	{
		void HandleDelete(Resource sqlResource, Organization organization);
	}
}
