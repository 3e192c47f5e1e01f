using System;
using Autofac.AttributeExtensions;
using Pelvazo.DataSource.Api.Common.Schema;

namespace ObmeDor.Core.Source
{
	/// <summary>
	/// Invalidates a data source's cached values by giving its scope new generations: the data source cache finds an
	/// entry by the generation the scope holds for its key, so a new (or dropped) generation leaves the older values
	/// behind. Any change also gives the scope a new global generation, which is never older than the table list's.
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
			scope.GlobalGenerationId = GlobalGenerationId.New();
		}

		public void InvalidateTable(ICacheScope scope, VirtualTableId tableId)
		{
			lock (scope.TableKeyGenerations)
				scope.TableKeyGenerations[tableId] = Guid.NewGuid();
			scope.GlobalGenerationId = GlobalGenerationId.New();
		}

		public void InvalidateTables(ICacheScope scope)
		{
			lock (scope.TableKeyGenerations)
				scope.TableKeyGenerations.Clear();
			lock (scope.TablesKeyGenerations)
				scope.TablesKeyGenerations.Clear();
			scope.TablesGenerationId = TablesGenerationId.New();
			scope.GlobalGenerationId = GlobalGenerationId.New();
		}

		public void InvalidateTables(ICacheScope scope, string key)
		{
			lock (scope.TablesKeyGenerations)
				scope.TablesKeyGenerations[key] = Guid.NewGuid();
			scope.GlobalGenerationId = GlobalGenerationId.New();
		}
	}
}
