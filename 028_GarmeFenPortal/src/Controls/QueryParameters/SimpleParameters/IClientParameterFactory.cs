/*
 * Creates client parameters from a sequence of query parts.
 */
using System.Collections.Generic;
using Pelvazo.Query.QueryParts;

namespace GarmeFen.Portal.Controls.QueryParameters.SimpleParameters
{
	public interface IClientParameterFactory
	{
		IEnumerable<ClientParameter> Create(IEnumerable<IQueryPart> queryParts);
	}
}
