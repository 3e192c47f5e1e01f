using System;
using Autofac.AttributeExtensions;
using Pelvazo.DataSource.Api.Common.Schema;

namespace ObmeDor.Core.Source
{
	/// <summary>
	/// Invalidates a data source's cache entries by giving their scope new generation ids: the data source cache
	/// (068 DataSourceCache) finds an entry by the generation its scope holds for the key, the table or the table list,
	/// so entries stored under an old generation are no longer read. A key with no generation gets a new one on first
	/// use.
	/// </summary>
	[SingleInstance(As = new[] { typeof(ICacheInvalidator) })]
	public class CacheInvalidator : ICacheInvalidator
	{
		public void InvalidateGlobal(ICacheScope scope)
		{
			lock (scope.KeyGenerations)
				scope.KeyGenerations.Clear();
			scope.GlobalGenerationId = GlobalGenerationId.New();
		}

		public void InvalidateGlobalKey(ICacheScope scope, string key)
		{
			lock (scope.KeyGenerations)
				scope.KeyGenerations[key] = Guid.NewGuid();
		}

		public void InvalidateTable(ICacheScope scope, VirtualTableId tableId)
		{
			lock (scope.TableKeyGenerations)
				scope.TableKeyGenerations[tableId] = Guid.NewGuid();
		}

		public void InvalidateTables(ICacheScope scope)
		{
			lock (scope.TableKeyGenerations)
				scope.TableKeyGenerations.Clear();
			lock (scope.TablesKeyGenerations)
				scope.TablesKeyGenerations.Clear();
			scope.TablesGenerationId = TablesGenerationId.New();
		}

		public void InvalidateTables(ICacheScope scope, string key)
		{
			lock (scope.TablesKeyGenerations)
				scope.TablesKeyGenerations[key] = Guid.NewGuid();
		}
	}
}
