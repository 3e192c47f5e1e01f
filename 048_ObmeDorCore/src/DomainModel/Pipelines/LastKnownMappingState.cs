/*
 * Holds snapshots of a relationship mapping's foreign key and primary key columns, taken from live
 * column references so they can later be compared with current mappings by name.
 */
using System;
using ObmeDor.Core.Relational;

namespace ObmeDor.Core.DomainModel.Pipelines
{
	public static class LastKnownMappingStateExtensions
	{
		/// <summary>
		/// Compares by column display name only, ignoring Id and ColumnId, so a mapping whose
		/// columns were recreated under the same names still counts as equivalent.
		/// </summary>
		public static bool AreEquivalent(this ILastKnownMappingState lastKnownMappingState, ICubeRelationshipMapping mapping) =>
		    lastKnownMappingState.ForeignKey.Name == mapping.ForeignKey.Name 
		    && lastKnownMappingState.PrimaryKey.Name == mapping.PrimaryKey.Name;
	}
	
	public class LastKnownColumnState : ILastKnownColumnState
	{
		public LastKnownColumnState(ColumnId columnId, DisplayName lastKnownName, DatabaseName lastKnownDatabaseName)
		{
			Name = lastKnownName;
			ColumnId = columnId;
			DatabaseName = lastKnownDatabaseName;
		}

		public DisplayName Name { get; }
		public ColumnId ColumnId { get; }
		public DatabaseName DatabaseName { get; }
	}

	public class LastKnownMappingState : ILastKnownMappingState
	{
		public LastKnownMappingState(Guid id, ILastKnownColumnState foreignKey, ILastKnownColumnState primaryKey)
		{
			Id = id;
			ForeignKey = foreignKey;
			PrimaryKey = primaryKey;
		}

		/// <summary>
		/// Keeps the mapping's Id and snapshots both ends; the static types of ForeignKey (local)
		/// and PrimaryKey (remote) decide which ResolveLastKnownColumnState overload is used.
		/// </summary>
		public LastKnownMappingState(ICubeRelationshipMapping mapping)
			: this(mapping.Id, ResolveLastKnownColumnState(mapping.ForeignKey), ResolveLastKnownColumnState(mapping.PrimaryKey))
		{
		}

		private static ILastKnownColumnState ResolveLastKnownColumnState(ILocalColumnReference foreignKey) =>
			new LastKnownColumnState(foreignKey.ColumnId, foreignKey.Name, foreignKey.DatabaseName);
		
		private static ILastKnownColumnState ResolveLastKnownColumnState(IRemoteColumnReference primaryKey) => 
			new LastKnownColumnState(primaryKey.ColumnId, primaryKey.Name, primaryKey.DatabaseName);

		public Guid Id { get; }
		public ILastKnownColumnState ForeignKey { get; }
		public ILastKnownColumnState PrimaryKey { get; }
	}
}
