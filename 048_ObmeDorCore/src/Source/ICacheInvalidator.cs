/*
 * Invalidates cache entries within a scope at several levels: all global entries, one global key,
 * one table, all tables, or the tables under a key.
 */
using Pelvazo.DataSource.Api.Common.Schema;

namespace ObmeDor.Core.Source
{
	public interface ICacheInvalidator
	{
		void InvalidateGlobal(ICacheScope scope);

		void InvalidateGlobalKey(ICacheScope scope, string key);

		void InvalidateTable(ICacheScope scope, VirtualTableId tableId);

		void InvalidateTables(ICacheScope scope);

		void InvalidateTables(ICacheScope scope, string key);
	}
}
