/*
 * Saves, reads back and clears an OData database schema; Retrieve wraps its result in Maybe.
 */
using System.Threading;
using Pelvazo.Collections;
using ObmeDor.Core.Security;

namespace ObmeDor.Core.Security.Warehouse
{
	public interface IODataWarehouseSchemaRepository
	{
		void SetSchema(ODataDatabaseSchema schema);
		Maybe<ODataDatabaseSchema> Retrieve(CancellationToken cancellationToken);
		void Clear();
	}
}
