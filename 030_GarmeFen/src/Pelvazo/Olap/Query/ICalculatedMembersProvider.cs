/*
 * Supplies the calculated-member query parts that go with a given query part.
 */
using System.Collections.Generic;
using Pelvazo.Query.QueryParts;

namespace Pelvazo.Olap.Query
{
	public interface ICalculatedMembersProvider
	{
		IEnumerable<IQueryPart> GetCalculatedMembers(IQueryPart qp);
	}
}
