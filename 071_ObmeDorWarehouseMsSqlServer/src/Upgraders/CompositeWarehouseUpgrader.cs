/*
 * Runs warehouse schema upgrades step by step between consecutive versions of an ordered list.
 * Upgraders are grouped by FromVersion. Each adjacent pair of versions becomes one step that
 * carries the upgraders for its start version. Steps before the stored version are skipped, and
 * every later step runs and then records its target version.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Pelvazo.Collections;
using Pelvazo.Exceptions;
using Pelvazo.Serialization;
using Serilog;

namespace ObmeDor.Warehouse.MsSqlServer.Upgraders
{
	public class CompositeWarehouseUpgrader : ICompositeWarehouseUpgrader
	{
		private readonly IEnumerable<IWarehouseUpgrader> _upgraders;
		private readonly IReadOnlyList<Version> _orderedVersions;

		public CompositeWarehouseUpgrader(IEnumerable<IWarehouseUpgrader> upgraders, IReadOnlyList<Version> orderedVersions)
		{
			_upgraders = upgraders;
			_orderedVersions = orderedVersions;
		}

		public void Upgrade(IWarehouseUpgraderContext executorContext, Serilog.ILogger logger)
		{
			var startingVersion = executorContext.WarehouseCommandExecutor.LoadWarehouseVersion(CancellationToken.None);
			var groupedUpgraders = _upgraders.ToGroupedDictionary(u => u.FromVersion);

			// Pairs each version with the next one. For versions [1,2,3] and a stored version of
			// 2, the steps are 1→2 and 2→3; SkipWhile drops 1→2 and only 2→3 runs. The list must
			// be sorted for SkipWhile to stop at the right step.
			_orderedVersions
				.Zip(_orderedVersions.Skip(1), (fromVersion, toVersion) => CreateUpgradeUnit(fromVersion, toVersion, groupedUpgraders))
				.SkipWhile(u => u.FromVersion < startingVersion)
				.ForEach(u => UpgradeVersion(u, executorContext, logger));
		}

		private static void UpgradeVersion(UpgradeOperation upgradeOperation,
			IWarehouseUpgraderContext executorContext, Serilog.ILogger logger)
		{
			upgradeOperation.Upgraders.ForEach(u => u.Upgrade(executorContext, logger));
			// The version is stored after each step's upgraders finish, so a failure in a later
			// step leaves the last completed version recorded.
			executorContext.WarehouseCommandExecutor.StoreWarehouseVersion(upgradeOperation.ToVersion);
		}

		private static UpgradeOperation CreateUpgradeUnit(Version fromVersion, Version toVersion,
			IDictionary<Version, ICollection<IWarehouseUpgrader>> groupedUpgraders)
		{
			return new UpgradeOperation(fromVersion, toVersion,
				groupedUpgraders.TryGetValue(fromVersion, out var upgraders) ? upgraders : Array.Empty<IWarehouseUpgrader>());
		}

		private class UpgradeOperation
		{
			public UpgradeOperation(Version fromVersion, Version toVersion, IEnumerable<IWarehouseUpgrader> upgraders)
			{
				FromVersion = fromVersion;
				ToVersion = toVersion;
				Upgraders = upgraders;
			}

			public Version FromVersion { get; }
			public Version ToVersion { get; }
			public IEnumerable<IWarehouseUpgrader> Upgraders { get; }
		}
	}
}
