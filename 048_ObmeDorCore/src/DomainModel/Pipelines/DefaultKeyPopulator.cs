/*
 * Sets a source-table loader's keys from the columns its source table marks as keys, each mapped
 * by name onto the loader's source schema. The first mapped column is passed as the leading key
 * and the rest as a list. When no key column maps, the loader's keys are left unchanged.
 */
using System.Collections.Generic;
using System.Linq;
using Autofac.AttributeExtensions;
using Pelvazo.Collections;
using ObmeDor.Core.DomainModel.Pipelines.Loaders;
using ObmeDor.Core.Relational;

namespace ObmeDor.Core.DomainModel.Pipelines
{
	[SingleInstance(As = new[] { typeof(IDefaultKeyPopulator) })]
	internal class DefaultKeyPopulator : IDefaultKeyPopulator
	{
		public void Populate(IFromDataSourceTableLoader loader)
		{
			var keysFromSource = GetKeysFromSource(loader);
			if (keysFromSource.Any())
			{
				loader.SetKeys(keysFromSource.First(), keysFromSource.Skip(1).ToList());
			}
		}

		private static IReadOnlyList<LocalColumnReference> GetKeysFromSource(IFromDataSourceTableLoader loader)
		{
			// Key columns with no same-named column in the source schema are dropped by NotNull.
			return loader.SourceTableSchema.Columns.Where(c => c.IsKey)
				.Select(c => loader.SourceSchema.GetColumnByName(new DatabaseName(c.Name)))
				.NotNull()
				.Select(c => new LocalColumnReference(c))
				.ToList();
		}
	}
}
