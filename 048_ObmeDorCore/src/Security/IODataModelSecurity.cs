/*
 * Exposes the resolved roles that make up OData model security.
 */
using System.Collections.Generic;

namespace ObmeDor.Core.Security
{
	public interface IODataModelSecurity
	{
		IEnumerable<IODataResolvedModelRole> Roles { get; }
	}
}
